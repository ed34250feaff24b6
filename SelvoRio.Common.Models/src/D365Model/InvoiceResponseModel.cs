/*
 * Invoice result carrying the original order references, an email, the invoice fields and its
 * amount, on top of the inherited integration fields.
 */
namespace SelvoRio.Common.Models.D365Model
{
    public class InvoiceResponseModel : IntergrationModel
    {
        public string OrgSalesId { get; set; }
        public string OrgWebDocument { get; set; }
        public string WebDocument { get; set; }
        public string Email { get; set; }

        public string LegalEntityID { get; set; }
        public string InvoiceId { get; set; }
        public string SalesId { get; set; }
        public string InvoiceReason { get; set; }
        /// <summary>
        /// These flags are int here while CreateInvoiceRequestModel holds them as bool; this type
        /// does not fix which numbers mean true or false.
        /// </summary>
        public int AdjustReduceQty { get; set; }
        public int CancelOrgInvoice { get; set; }
        public int ReplaceOrgInvoice { get; set; }
        public string InvoiceAddress { get; set; }
        public string FormFormat { get; set; }
        public string FormNum { get; set; }
        public string InvoiceDate { get; set; }
        public string SerialNum { get; set; }
        public string TaxCompanyName { get; set; }
        public string TaxRegNum { get; set; }
        public string TaxTransTxt { get; set; }
        public int UseEInvoice { get; set; }
        public string PurchaserName { get; set; }
        /// <summary>
        /// Decimal keeps base-ten amounts such as 0.1 exact, where a double would round them.
        /// </summary>
        public decimal InvoiceAmount { get; set; }
    }
}
