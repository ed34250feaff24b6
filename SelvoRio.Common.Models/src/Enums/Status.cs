namespace SelvoRio.Common.Enums
{
    /// <summary>
    ///     The statuses of a sale order. The numeric value is the Code of its CoreEnumValue under the CoreEnum
    ///     SOStatus (MasterDataTypeEnum), as the seed holds them. The sale-order service names the
    ///     same status in more than one way; every name of one status has the same value.
    /// </summary>
    public enum Status
    {
        // A new order: it waits for its payment, or for the terminal's verification where one of its
        // services needs approval (the dashboard counts it as new).
        NEW = 1,
        CREATE = NEW,
        Draft = NEW,
        PendingPayment = NEW,

        // Verified by the terminal: an order that needs approval now waits for its invoice.
        VERIFIED = 2,
        WaitingApprove = VERIFIED,

        REQUEST_INFO = 3,

        Approved = 5,

        WaitingPayment = 6,

        // Paid in full (by hand, or when its receipts cover the order).
        PAID = 8,
        Paid = PAID,
        PaymentReceived = PAID,

        SOHadCreatedInvoice = 9,
        Invoiced = SOHadCreatedInvoice,

        SOHadCreatedReceiepted = 10,

        // A paid order whose cancellation was asked for: the screen settings offer its approval or
        // rejection under the name Verified.
        CANCELING = 11,
        Verified = CANCELING,

        CANCEL = 12,
        Canceled = CANCEL
    }
}
