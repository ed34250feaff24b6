using System.ComponentModel.DataAnnotations;

namespace SelvoRio.Common.Models
{
    public class RegisterModel
    {
        /// <summary>
        ///     Họ tên đầy đủ
        /// </summary>
        public string Fullname { get; set; }

        /// <summary>
        ///     Số điện thoại
        /// </summary>
        public string Phone { get; set; }
    }
}
