/*
 * Holds the Code column of each row that sp_GenerateExpenseCode returns.
 */
namespace SelvoRio.EntityFramework.Models
{
    public class sp_GenerateExpenseCodeResult
    {
        public string Code { get; set; }
    }
}
