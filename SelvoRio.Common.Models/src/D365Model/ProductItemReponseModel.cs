namespace SelvoRio.Common.Models.D365Model
{
    /// <summary>
    /// D365's answer to a sale price request: the request line it was asked about, with SalesPrice,
    /// DiscountAmount and DiscountPercent filled in (IntegrationLog says why when it could not be
    /// priced). The portal passes the list on unchanged.
    /// </summary>
    public class ProductItemReponseModel : GetProductItemRequestModel
    {
    }
}
