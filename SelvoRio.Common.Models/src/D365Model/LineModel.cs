/*
 * One sales order line with tax codes, price, quantity, unit, discount, tax amount and
 * description.
 */
namespace SelvoRio.Common.Models.D365Model
{
    public class LineModel
    {
        public string TaxCode { get; set; }
        public string TaxItemGroup { get; set; }
        public string TaxGroup { get; set; }
        public decimal LineAmount { get; set; }
        public decimal SalesPrice { get; set; }
        /// <summary>
        /// Decimal, so fractional quantities such as 2.5 are allowed.
        /// </summary>
        public decimal SalesQty { get; set; }
        public string SalesUnit { get; set; }
        public string ItemId { get; set; }
        public decimal DiscAmount { get; set; }
        public decimal TaxAmount { get; set; }
        /// <summary>
        /// Decimal rather than int, so fractional line numbers can be stored.
        /// </summary>
        public decimal LineNum { get; set; }
        public string Description { get; set; }
    }
}
