/*
 * Holds one vessel visit as seven nullable timestamps, the vessel name and id, and its inbound and
 * outbound voyages; only Name and Id are declared as nullable strings.
 */
namespace SelvoRio.Application.Contracts.Bussiness.Dtos
{
    public class VesselVisitDto
    {
        public DateTime? ETA { get; set; }
        public DateTime? ATA { get; set; }
        public DateTime? COTAtICD { get; set; }
        public DateTime? COTAtGate { get; set; }
        public DateTime? ETD { get; set; }
        public DateTime? ATD { get; set; }
        public DateTime? COTAtBRILADEX { get; set; }
        public string? Name { get; set; }
        public string InboundVoyage { get; set; }
        public string OutboundVoyage { get; set; }
        public string? Id { get; set; }


    }
}
