using System;
using SelvoRio.Common.Enums;

namespace SelvoRio.Common.Models
{
    /// <summary>
    ///     Kết quả trả về
    /// </summary>
    public class ResultModel<T>
    {
        public ResultModel(ResultStatus status, T data, string[] message)
        {
            Data = data;
            Status = status;
            Messages = message;
            StatusName = status.ToString();
        }
        public ResultModel()
        {

        }
        /// <summary>
        ///     Trạng thái trả về
        /// </summary>
        public ResultStatus? Status { get; set; }

        /// <summary>
        ///     Thông tin bản ghi
        /// </summary>
        public Guid RecordId { get; set; }

        /// <summary>
        ///     Tên trạng thái
        /// </summary>
        public string StatusName { get; set; }

        /// <summary>
        ///     Danh sách thông điệp
        /// </summary>
        public string[] Messages { get; set; }

        /// <summary>
        ///     Dữ liệu (nếu có)
        /// </summary>
        public T Data { get; set; }
    }

    /// <summary>
    ///     Kết quả trả về
    /// </summary>
    public class ResultModel : ResultModel<object>
    {
        public ResultModel()
        {
        }
        public ResultModel(ResultStatus status, object data, string[] message)
        {
            Data = data;
            Status = status;
            Messages = message;
            StatusName = status.ToString();
        }

        public ResultModel(Guid recordId, ResultStatus status, string[] message, object data) : this(status, data, message)
        {
            RecordId = recordId;
        }
    }
}
