/*
 * Describes one sale order row in a report: order numbers and dates, service, quantity and amount,
 * VAT invoice details, customer and invoice accounts, payment fields and the invoice customer. It
 * holds data only and has no logic.
 */
namespace SelvoRio.Application.Contracts.Bussiness.Dtos
{
    public class SOReportDto
    {
        public string SoNumber { get; set; }
        public string SoD365Number { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? EstimatedStartDate { get; set; }
        public string ServiceName { get; set; }
        public int Quantity { get; set; }
        public decimal Amount { get; set; }
        public string VatInvoiceNumber { get; set; }
        public DateTime? VatInvoiceDate { get; set; }
        public string Status { get; set; }
        public string ReferenceNumber { get; set; }
        public string CreatedBy { get; set; }
        public string CustomerAcc { get; set; }
        public string InvoiceAcc { get; set; }
        public decimal PaidAmount { get; set; }
        public string PaymentVoucher { get; set; }
        /// <summary>
        /// BalanceAmount is a string while PaidAmount and Amount are decimals, so whatever fills it
        /// decides its text format.
        /// </summary>
        public string BalanceAmount { get; set; }
        public string InvoiceNumber { get; set; }
        public string PaymentMethod { get; set; }
        public string Note { get; set; }
        public string InvoiceCreatedBy { get; set; }
        public string InvoiceTaxCode { get; set; }
        public string InvoiceCustomerName { get; set; }
    }
}
