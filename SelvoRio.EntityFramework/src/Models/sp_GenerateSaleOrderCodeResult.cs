/*
 * Holds the Code column of each row that sp_GenerateSaleOrderCode returns.
 */
namespace SelvoRio.EntityFramework.Models
{
    public class sp_GenerateSaleOrderCodeResult
    {
        public string Code { get; set; }
    }
}
