namespace SelvoRio.Common.Models
{
    public class RequestVerifyCodeModel
    {
        /// <summary>
        ///     Số điện thoại
        /// </summary>
        public string Phone { get; set; }
    }
}
