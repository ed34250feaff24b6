using System.ComponentModel;

namespace SelvoRio.Common.Enums
{
    /// <summary>
    ///     How a receipt was paid (DoSaleOrderReceiption.PaymentMethod); 1 is the online payment. The
    ///     description is shown to users.
    /// </summary>
    public enum PaymentMethodEnum
    {
        [Description("Thanh toán trực tuyến")]
        EWALLET = 1,
        [Description("Tiền mặt")]
        CASH = 2
    }
}
