using System.Threading.Tasks;
using SelvoRio.Common.Models.PaymentModels;

namespace SelvoRio.PaymentOnlineClient.Interfaces
{
    /// <summary>
    /// The online payment gateway (Payoo) as the portal uses it: asking for a payment link for a
    /// sale order. The gateway reports payments later on its own, through the portal's IPN endpoint.
    /// </summary>
    public interface IPaymentOnlineService
    {
        Task<CreatePaymentLinkResponseModel> CreatePaymentLink(CreatePaymentLinkRequestModel model);
    }
}
