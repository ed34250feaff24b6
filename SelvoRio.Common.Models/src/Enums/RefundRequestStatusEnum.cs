namespace SelvoRio.Common.Enums
{
    /// <summary>
    ///     The statuses of a refund request. The numeric value is the Code of its CoreEnumValue under the
    ///     CoreEnum RefundRequestStatus (MasterDataTypeEnum), as the sale-order statuses are kept.
    /// </summary>
    public enum RefundRequestStatusEnum
    {
        New = 1,
        Verified = 2,
        Approved = 3,
        Paid = 4,
        Rejected = 5
    }
}
