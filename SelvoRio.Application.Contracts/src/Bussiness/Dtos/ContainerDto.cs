/*
 * Carries one container's line operator, size type, carriers, booking and lading references,
 * status and location as plain settable properties with no behaviour; only the gross weight and
 * the in-yard date are nullable.
 */
namespace SelvoRio.Application.Contracts.Bussiness.Dtos
{
    public class ContainerDto
    {
        public string LineOperator { get; set; }
        public string SizeType { get; set; }
        public string InboundCarrier { get; set; }
        public string OutboundCarrier { get; set; }
        public decimal? GrossWeight { get; set; }
        public string BookingNumber { get; set; }
        public string BillOfLading { get; set; }
        public string Status { get; set; }
        public DateTime? InYardDate { get; set; }
        public string CurrentLocation { get; set; }
        public string ContainerNumber { get; set; }
    }
}
