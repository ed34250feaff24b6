/*
 * Request for an item's pricing for a customer, site, unit and currency; price and discounts are
 * decimal.
 */
namespace SelvoRio.Common.Models.D365Model
{
    public class GetProductItemRequestModel : IntergrationModel
    {
        public decimal DiscountPercent { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal SalesPrice { get; set; }
        public string LegalEntityID { get; set; }
        public string CustAccount { get; set; }
        public string ItemId { get; set; }
        public string UnitId { get; set; }
        /// <summary>
        /// An int, so fractional quantities cannot be expressed here, unlike LineModel.SalesQty,
        /// which is decimal.
        /// </summary>
        public int OrderedQty { get; set; }
        public string SiteId { get; set; }
        public string Currency { get; set; }
    }
}
