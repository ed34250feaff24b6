/*
 * Holds the Code column of each row that sp_GenerateInvoiceCode returns.
 */
namespace SelvoRio.EntityFramework.Models
{
    public class sp_GenerateInvoiceCodeResult
    {
        public string Code { get; set; }
    }
}
