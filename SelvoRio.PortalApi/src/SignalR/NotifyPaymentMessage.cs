namespace SelvoRio.SignalR.Models
{
    /// <summary>The result of an online payment sent to the paying page: the gateway's payment status.</summary>
    public class NotifyPaymentMessage
    {
        public int Status { get; set; }
    }
}
