using System.Collections.Generic;

namespace SelvoRio.Common.Models.D365Model
{
    /// <summary>
    /// D365's answer to a sale order create or update: the sale order headers as D365 holds them,
    /// each with its priced lines. SuccessRows (from IntergrationModel) tells whether it was taken;
    /// when it was not, the first header carries the reason in IntegrationLog.
    /// </summary>
    public class SOResponseModel : IntergrationModel
    {
        public SOResponseModel()
        {
            this.Header = new List<HeaderModel>();
        }

        public List<HeaderModel> Header { get; set; }
    }
}
