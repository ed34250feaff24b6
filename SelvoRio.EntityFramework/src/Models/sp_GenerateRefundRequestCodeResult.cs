/*
 * Holds the Code column of each row that sp_GenerateRefundRequestCode returns.
 */
namespace SelvoRio.EntityFramework.Models
{
    public class sp_GenerateRefundRequestCodeResult
    {
        public string Code { get; set; }
    }
}
