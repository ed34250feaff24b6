/*
 * Sales order request made of an order type number and a list of HeaderModel headers.
 */
using System.Collections.Generic;

namespace SelvoRio.Common.Models.D365Model
{
    public class CreateSORequestModel : IntergrationModel
    {
        public int SalesOrderType { get; set; }
        public List<HeaderModel> Header { get; set; }
    }
}
