using Microsoft.AspNetCore.SignalR;

namespace SelvoRio.SignalR.Hubs
{
    /// <summary>
    /// The hub a sale order's page listens on while its customer pays online: the page gives its connection
    /// id with the payment link request, and the payment's result is sent to that connection as
    /// receivePaymentResult (a NotifyPaymentMessage). Mapped by the portal at /paymentNotifyHub.
    /// </summary>
    public class PaymentNotifyHub : Hub
    {
    }
}
