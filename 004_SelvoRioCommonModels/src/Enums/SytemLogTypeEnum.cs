namespace SelvoRio.Common.Enums
{
    /// <summary>
    ///     The kind of object a DoSystemLog row belongs to (stored as its int). The sale order is spelled
    ///     two ways in the code; both spellings have one value, so its history is one list.
    /// </summary>
    public enum SytemLogTypeEnum
    {
        System = 1,
        SALEORDER = 2,
        SaleOrder = SALEORDER,
        Payonline = 3,
        RefundRequest = 4
    }
}
