namespace SelvoRio.Common.Models.PaymentModels
{
    /// <summary>The ResponseData of the gateway's payment notice (JSON); PaymentStatus 1 is paid.</summary>
    public class PayooOrderInformationModel
    {
        public string OrderNo { get; set; }

        public decimal? TransactionFee { get; set; }

        public int PaymentStatus { get; set; }

        public string Token { get; set; }

        public decimal OrderCash { get; set; }
    }
}
