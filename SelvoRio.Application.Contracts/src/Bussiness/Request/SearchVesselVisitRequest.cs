/*
 * Identifies a vessel visit by vessel id plus its inbound and outbound voyages.
 */
namespace SelvoRio.Application.Contracts.Bussiness.Request
{
    public class SearchVesselVisitRequest
    {
        public string VesselId { get; set; }
        public string InboundVoyage { get; set; }
        public string OutboundVoyage { get; set; }
    }
}
