using System.Linq.Expressions;
using SelvoRio.Common.Enums;

namespace SelvoRio.Common.Models
{
    /// <summary>
    ///     Kết quả tra cứu  thông tin cấu hình truy cập
    /// </summary>
    public class AccessView
    {
        /// <summary>
        ///     Mã kết nối
        /// </summary>
        public int ConnectionId { get; set; }

        /// <summary>
        ///     Tên kết nối
        /// </summary>
        public string ConnectionName { get; set; }

        /// <summary>
        ///     Chuỗi kết nối
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        ///     Loại kết nối
        /// </summary>
        public int ConnectionType { get; set; }
    }
}
