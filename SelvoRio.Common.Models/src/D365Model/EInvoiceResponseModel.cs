/*
 * Result of an e-invoice lookup: the order identifiers plus the invoice's URL, e-invoice number
 * and invoice id.
 */
namespace SelvoRio.Common.Models.D365Model
{
    public class EInvoiceResponseModel : IntergrationModel
    {
        public string WebDocument { get; set; }
        public string SalesId { get; set; }
        public string LegalEntityID { get; set; }

        public string URL {get;set;}
        public string EInvoiceNum {get;set;}
        public string InvoiceId {get;set;}
    }
}
