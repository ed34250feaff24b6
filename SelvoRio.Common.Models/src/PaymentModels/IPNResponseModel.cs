/*
 * Reply to a notification whose return code is 0 on success and 1 otherwise, with a description
 * that defaults to an empty string.
 */
namespace SelvoRio.Common.Models.PaymentModels
{
    public class IPNResponseModel
    {
        public IPNResponseModel(bool isSuccess, string description = "")
        {
            this.Description = description;
            this.ReturnCode = isSuccess ? 0 : 1;
        }

        public int ReturnCode { get; set; }

        public string Description { get; set; }
    }
}
