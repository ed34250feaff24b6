/*
 * Asks for paged master data of one type, with an optional keyword and the ids already selected.
 */
using SelvoRio.Common.Enums;
using SelvoRio.Common.Models;

namespace SelvoRio.Application.Contracts.Bussiness.Request
{
    public class GetMasterDataRequest : PagedQueryModel
    {
        public MasterDataTypeEnum EnumCode { get; set; }
        public List<Guid> SelectedValues { get; set; }
        public string? Keyword { get; set; }

        /// <summary>
        /// Starts with an empty selection list, not null.
        /// </summary>
        public GetMasterDataRequest()
        {
            SelectedValues = new List<Guid>();
        }
    }
}
