/*
 * Holds one invoice's display fields. CreatedOnD365 is a string and IsCreatedOnD365 a separate
 * flag, so each is set on its own and nothing here keeps the two in step.
 */
namespace SelvoRio.Application.Contracts.Bussiness.Dtos
{
    public class InvoiceDto
    {
        public string VATInvoiceNumber { get; set; }
        public DateTime? Date { get; set; }
        public string CompanyName { get; set; }
        public decimal? InvoiceAmount { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string PDFFile { get; set; }
        public string InvoiceId { get; set; }
        public string EInvoiceNum { get; set; }
        public Guid Id { get; set; }
        public string CreatedOnD365 { get; set; }
        public bool IsCreatedOnD365 { get; set; }
    }
            
}
