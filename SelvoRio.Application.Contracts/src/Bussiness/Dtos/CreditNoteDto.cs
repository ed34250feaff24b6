/*
 * Holds one credit note's numbers, company, amount, creator and file reference as plain properties
 * with no logic; the date, amount and creation date are nullable, so any of them can be missing.
 */
namespace SelvoRio.Application.Contracts.Bussiness.Dtos
{
    public class CreditNoteDto
    {
        public string CreditNoteNumber { get; set; }
        public string VATInvoiceNumber { get; set; }
        public DateTime? Date { get; set; }
        public string CompanyName { get; set; }
        public decimal? InvoiceAmount { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string PDFFile { get; set; }
        public string EInvoiceNum { get; set; }
    }

}
