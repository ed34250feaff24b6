/*
 * Groups the inputs for adding detail lines to a service: the service id, an optional seal service
 * type, ISO quantities, dangerous goods, out-of-gauge sizes, cold container durations, forklift
 * figures and containers whose seals are cut and pressed. The small classes below are the element
 * types of those lists.
 */
namespace SelvoRio.Application.Contracts.Bussiness.Request
{
    public class AutoAddDetailLineRequest
    {
        public Guid ServiceId { get; set; }
        public Guid? SealServiceTypeId { get; set; }
        public List<ISODetail> ISODetails { get; set; }
        public List<DangerousOfGoodDetail> DangerousOfGoodDetails { get; set; }
        public List<OutOfGaugeDetail> OutOfGaugeDetails { get; set; }
        public List<ColdContainerDetail> ColdContainerDetails { get; set; }
        public int? ForkliftServiceQuantity { get; set; }
        public int? ForkliftServiceEstimatedHour { get; set; }
        public List<CutAndPressSealContainer> CutAndPressSealContainers { get; set; }

        /// <summary>
        /// Starts every list empty rather than null, so code can iterate or add at once; the two
        /// forklift numbers stay null until set.
        /// </summary>
        public AutoAddDetailLineRequest()
        {
            ISODetails = new List<ISODetail>();
            ColdContainerDetails = new List<ColdContainerDetail>();
            CutAndPressSealContainers = new List<CutAndPressSealContainer>();
            DangerousOfGoodDetails = new List<DangerousOfGoodDetail>();
            OutOfGaugeDetails = new List<OutOfGaugeDetail>();
        }
    }
    public class DangerousOfGoodDetail
    {
        public string ISOName { get; set; }
    }
    public class CutAndPressSealContainer
    {
        public string ContainerNumber { get; set; }
        public Guid CutAndPressServiceTypeId { get; set; }
    }
    public class OutOfGaugeDetail
    {
        public string ISOName { get; set; }
        /// <summary>
        /// Dimensions are decimals, so fractional sizes are allowed.
        /// </summary>
        public decimal Long { get; set; }
        public decimal Wide { get; set; }
        public decimal Height { get; set; }
    }
    public class ISODetail
    {
        public string ISOName { get; set; }
        public int Quantity { get; set; }
    }
    public class ColdContainerDetail
    {
        public string ISOName { get; set; }
        public decimal Duration { get; set; }
        public bool IsPlugIn { get; set; }
    }
}
