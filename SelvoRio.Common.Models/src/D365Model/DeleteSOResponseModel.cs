/*
 * Deletion result that repeats each SalesId and WebDocument pair and adds that item's own log text
 * and status number.
 */
using System.Collections.Generic;

namespace SelvoRio.Common.Models.D365Model
{
    public class DeleteSOResponseModel : IntergrationModel
    {
        /// <summary>
        /// Not created by this type, so it is null until assigned.
        /// </summary>
        public List<DeleteSOItemResponse> Data { get; set; }
    }
    public class DeleteSOItemResponse
    {
        public string SalesId { get; set; }
        public string WebDocument { get; set; }
        public string IntegrationLog { get; set; }
        public int StatusResponse { get; set; }
    }
}
