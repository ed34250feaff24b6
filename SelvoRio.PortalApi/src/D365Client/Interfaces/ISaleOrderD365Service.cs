using System.Threading.Tasks;
using SelvoRio.Common.Models.D365Model;

namespace SelvoRio.D365Client.Interfaces
{
    /// <summary>
    /// The D365 ERP calls the portal's sale order service makes: sale orders, their invoices and
    /// e-invoices, and receipts. Each request goes to D365 wrapped in a JsonRequestModel envelope.
    /// </summary>
    public interface ISaleOrderD365Service
    {
        Task<SOResponseModel> CreateSO(CreateSORequestModel request);

        Task<SOResponseModel> UpdateSO(CreateSORequestModel request);

        DeleteSOResponseModel DeleteSO(DeleteSORequestModel request);

        Task<InvoiceResponseModel> CreateInvoice(CreateInvoiceRequestModel request);

        Task<EInvoiceResponseModel> GetEInvoice(GetEInvoiceRequestModel request);

        Task<ReceiptResponseModel> CreateReceipt(CreateReceiptRequestModel request);
    }
}
