namespace SelvoRio.Common.Enums
{
    /// <summary>
    ///     The kind of object a DoSystemLog row belongs to (stored as its int); a sale order's history is
    ///     logged under SALEORDER.
    /// </summary>
    public enum SytemLogTypeEnum
    {
        System = 1,
        SALEORDER = 2,
        Payonline = 3,
        RefundRequest = 4
    }
}
