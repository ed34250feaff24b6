/*
 * Carries container search values with the kind of search, and separately a container number with
 * a power-off time for a time calculation.
 */
using SelvoRio.Common.Enums;

namespace SelvoRio.Application.Contracts.Bussiness.Request
{
    public class SearchContainerRequest
    {
        public List<string> SearchValues { get; set; }
        public SearchContainerTypeEnum SearchContainerType { get; set; }
    }
    public class CalculateContainerTimeRequest
    {
        public string ContainerNumber { get; set; }
        public DateTime PowerOffTime { get; set; }
    }
}
