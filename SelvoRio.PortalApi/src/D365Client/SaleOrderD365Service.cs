/*
 * HTTP client of D365 for sale orders, invoices, e-invoices and receipts. The base address comes
 * from the setting D365:BaseUrl; each call posts its request model in the JsonRequestModel
 * envelope and returns D365's answer as the matching response model. A refusal by D365 is not an
 * exception: it comes back in the response's IntegrationLog, which the callers read. Only a
 * transport failure or an HTTP error status throws.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using SelvoRio.Common.Models.D365Model;
using SelvoRio.D365Client.Interfaces;

namespace SelvoRio.D365Client
{
    public class SaleOrderD365Service : ISaleOrderD365Service
    {
        private readonly HttpClient _httpClient;

        public SaleOrderD365Service(HttpClient httpClient, IConfiguration configuration)
        {
            D365HttpTransport.Configure(httpClient, configuration);
            _httpClient = httpClient;
        }

        public Task<SOResponseModel> CreateSO(CreateSORequestModel request)
        {
            return D365HttpTransport.PostAsync<CreateSORequestModel, SOResponseModel>(_httpClient, "salesorder/create", request);
        }

        public Task<SOResponseModel> UpdateSO(CreateSORequestModel request)
        {
            return D365HttpTransport.PostAsync<CreateSORequestModel, SOResponseModel>(_httpClient, "salesorder/update", request);
        }

        /// <summary>Synchronous, as its caller is.</summary>
        public DeleteSOResponseModel DeleteSO(DeleteSORequestModel request)
        {
            return D365HttpTransport.Post<DeleteSORequestModel, DeleteSOResponseModel>(_httpClient, "salesorder/delete", request);
        }

        public Task<InvoiceResponseModel> CreateInvoice(CreateInvoiceRequestModel request)
        {
            return D365HttpTransport.PostAsync<CreateInvoiceRequestModel, InvoiceResponseModel>(_httpClient, "invoice/create", request);
        }

        public Task<EInvoiceResponseModel> GetEInvoice(GetEInvoiceRequestModel request)
        {
            return D365HttpTransport.PostAsync<GetEInvoiceRequestModel, EInvoiceResponseModel>(_httpClient, "einvoice/get", request);
        }

        public Task<ReceiptResponseModel> CreateReceipt(CreateReceiptRequestModel request)
        {
            return D365HttpTransport.PostAsync<CreateReceiptRequestModel, ReceiptResponseModel>(_httpClient, "receipt/create", request);
        }
    }
}
