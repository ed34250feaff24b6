using System;

namespace SelvoRio.Common.Models
{
    public class ViewSearchConditionModel
    {
        /// <summary>
        ///     Mã
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        ///     Mã cột
        /// </summary>
        public Guid ColumnId { get; set; }

        /// <summary>
        ///     Điều kiện gộp
        /// </summary>
        public string Condition { get; set; }

        /// <summary>
        ///     Toán tử
        /// </summary>
        public string Operator { get; set; }

        /// <summary>
        ///     Mã biểu mẫu
        /// </summary>
        public Guid ViewId { get; set; }

        /// <summary>
        ///     Giá trị
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        ///     Người tạo
        /// </summary>
        public Guid CreatedBy { get; set; }

        /// <summary>
        ///     Ngày tạo
        /// </summary>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        ///     Người cập nhật
        /// </summary>
        public Guid UpdatedBy { get; set; }

        /// <summary>
        ///     Ngày cập nhật
        /// </summary>
        public DateTime? UpdatedDate { get; set; }
    }
}
