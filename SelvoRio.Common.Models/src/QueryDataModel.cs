using System;
using System.Collections.Generic;
using SelvoRio.Common.Models.Views;

namespace SelvoRio.Common.Models
{
    public class QueryDataModel
    {
        /// <summary>
        ///     Mã phân hệ
        /// </summary>
        public Guid ModuleId { get; set; }

        /// <summary>
        ///     Mã biểu mẫu
        /// </summary>
        public Guid ViewId { get; set; }

        /// <summary>
        ///     Người truy vấn (luôn lấy từ người dùng đăng nhập)
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        ///     Biểu thức sắp xếp
        /// </summary>
        public string OrderExpression { get; set; }

        public int PageIndex { get; set; }

        public int PageSize { get; set; }

        /// <summary>
        ///     Tổng số bản ghi
        /// </summary>
        public int TotalRecord { get; set; }

        /// <summary>
        ///     Dữ liệu nhóm (JSON)
        /// </summary>
        public string GroupJson { get; set; }

        /// <summary>
        ///     Danh sách cột của biểu mẫu
        /// </summary>
        public List<DataColumn> Columns { get; set; }

        /// <summary>
        ///     Dữ liệu trả về
        /// </summary>
        public List<object> Data { get; set; }
    }
}
