/*
 * HTTP client of D365 for product item sale prices. The base address comes from the setting
 * D365:BaseUrl; the request list is posted in the JsonRequestModel envelope and D365 answers with
 * one priced line per requested line.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using SelvoRio.Common.Models.D365Model;
using SelvoRio.D365Client.Interfaces;

namespace SelvoRio.D365Client
{
    public class ProductItemsD365Service : IProductItemsD365Service
    {
        private readonly HttpClient _httpClient;

        public ProductItemsD365Service(HttpClient httpClient, IConfiguration configuration)
        {
            D365HttpTransport.Configure(httpClient, configuration);
            _httpClient = httpClient;
        }

        public async Task<List<ProductItemReponseModel>> GetSalePrices(List<GetProductItemRequestModel> request)
        {
            return await D365HttpTransport.PostAsync<List<GetProductItemRequestModel>, List<ProductItemReponseModel>>(_httpClient, "productitem/saleprices", request)
                ?? new List<ProductItemReponseModel>();
        }
    }
}
