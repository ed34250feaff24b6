using System.ComponentModel.DataAnnotations;

namespace SelvoRio.Common.Models
{
    public class VerifyModel
    {
        /// <summary>
        ///     Số điện thoại
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        ///     Mã xác thực
        /// </summary>
        public string VerifyCode { get; set; }
    }
}
