/*
 * Holds the Code column of each row that sp_GenerateReceiptCode returns.
 */
namespace SelvoRio.EntityFramework.Models
{
    public class sp_GenerateReceiptCodeResult
    {
        public string Code { get; set; }
    }
}
