namespace SelvoRio.Common.Enums
{
    /// <summary>
    ///     The status of an online payment transaction (DoPaymentTransaction.Status) and of the gateway's
    ///     notice: Processing (1) is the gateway's paid status. A transaction is stored New and waits for its
    ///     notice as InProgress, so the two have one value.
    /// </summary>
    public enum PaymentStatusEnum
    {
        New = 0,
        InProgress = New,
        Processing = 1,
        Success = 2,
        Failed = 3,
        Timeout = 4,
        ExpiryDate = 5
    }
}
