using System.Collections.Generic;

namespace SelvoRio.Common.Models.D365Model
{
    /// <summary>
    /// D365's answer to a receipt (payment journal) request: one line per receipt line sent. A
    /// line that was posted carries its journal number; a refused request leaves JournalNum empty
    /// and says why in IntegrationLog (from IntergrationModel).
    /// </summary>
    public class ReceiptResponseModel : IntergrationModel
    {
        public ReceiptResponseModel()
        {
            this.Lines = new List<ReceiptLineResponseModel>();
        }

        public List<ReceiptLineResponseModel> Lines { get; set; }
    }

    public class ReceiptLineResponseModel
    {
        public string JournalNum { get; set; }
    }
}
