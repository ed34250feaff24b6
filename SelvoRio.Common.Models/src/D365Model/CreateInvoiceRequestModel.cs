/*
 * Carries the fields for an invoice creation request against a sales order, plus the integration
 * key, log, status, row counts and LegalEntityID inherited from IntergrationModel.
 */
namespace SelvoRio.Common.Models.D365Model
{
    public class CreateInvoiceRequestModel : IntergrationModel
    {
        public string InvoiceId { get; set; }
        public string SalesId { get; set; }
        public string WebDocument { get; set; }
        public string InvoiceReason { get; set; }
        /// <summary>
        /// AdjustReduceQty, CancelOrgInvoice, ReplaceOrgInvoice and UseEInvoice are bool here,
        /// while InvoiceResponseModel holds the same names as int, so mapping between them needs a
        /// conversion.
        /// </summary>
        public bool AdjustReduceQty { get; set; }
        public string OrgSalesId { get; set; }
        public string OrgWebDocument { get; set; }
        public bool CancelOrgInvoice { get; set; }
        public bool ReplaceOrgInvoice { get; set; }
        public string InvoiceAddress { get; set; }
        public string FormFormat { get; set; }
        public string FormNum { get; set; }
        /// <summary>
        /// A string rather than a DateTime, so this type enforces no date format.
        /// </summary>
        public string InvoiceDate { get; set; }
        public string SerialNum { get; set; }
        public string TaxCompanyName { get; set; }
        public string TaxRegNum { get; set; }
        public string TaxTransTxt { get; set; }
        public bool UseEInvoice { get; set; }
        public string PurchaserName { get; set; }
        public string InvoiceAccount { get; set; }
    }
}
