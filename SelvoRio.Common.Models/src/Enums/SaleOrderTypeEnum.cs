namespace SelvoRio.Common.Enums
{
    /// <summary>The kind of a sale order (DoSaleOrder.Type); a new order is ORIGINAL.</summary>
    public enum SaleOrderTypeEnum
    {
        ORIGINAL = 0
    }
}
