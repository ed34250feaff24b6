/*
 * Deletion request listing sales orders, each identified by a SalesId and WebDocument pair; Data
 * starts null.
 */
using System.Collections.Generic;

namespace SelvoRio.Common.Models.D365Model
{
    public class DeleteSORequestModel : IntergrationModel
    {
        public List<DeleteSOItem> Data { get; set; }
    }
    public class DeleteSOItem
    {
        public string SalesId { get; set; }
        public string WebDocument { get; set; }
    }
}
