using System.Collections.Generic;
using System.Threading.Tasks;
using SelvoRio.Common.Models.D365Model;

namespace SelvoRio.D365Client.Interfaces
{
    /// <summary>
    /// Asks D365 for the sale prices of product items (per customer, site and quantity).
    /// </summary>
    public interface IProductItemsD365Service
    {
        Task<List<ProductItemReponseModel>> GetSalePrices(List<GetProductItemRequestModel> request);
    }
}
