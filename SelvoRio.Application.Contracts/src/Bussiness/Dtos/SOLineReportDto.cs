/*
 * Describes one row of the sale order line report, pairing order, customer and e-invoice fields
 * with a single item's number, quantity, price and amount, plus its booking number and status.
 */
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Bussiness.Dtos
{
    public class SOLineReportDto
    {
        /// <summary>
        /// No is a string, so the row number travels as text.
        /// </summary>
        public string No { get; set; }
        public string SoNumber { get; set; }
        public string SoD365Number { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CustomerAcc { get; set; }
        public string NameOfCustomer { get; set; }
        public string InvoiceAcc { get; set; }
        public string NameOfInvoiceAcc { get; set; }
        public string EInvoiceNumber { get; set; }
        public DateTime? EInvoiceDate { get; set; }
        public string ItemNumber { get; set; }
        public decimal Quantity { get; set; }
        public decimal SalesPrice { get; set; }
        public decimal Amount { get; set; }
        public string BookingNumber { get; set; }
        public string Status { get; set; }
    }
}
