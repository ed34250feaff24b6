/*
 * Receipt request whose constructor creates Lines empty, so callers can add lines at once unless
 * they replace the list.
 */
using System.Collections.Generic;

namespace SelvoRio.Common.Models.D365Model
{
    public class CreateReceiptRequestModel : IntergrationModel
    {
        public CreateReceiptRequestModel()
        {
            this.Lines = new List<LineRequestModel>();
        }

        public string DataAreaId { get; set; }

        public List<LineRequestModel> Lines { get; set; }

        public string AccountType { get; set; }
    }
}
