/*
 * One sales order header with totals, customer accounts, dates, currency and its lines, plus log
 * text and a status number for the outcome of that order.
 */
using System.Collections.Generic;

namespace SelvoRio.Common.Models.D365Model
{
    public class HeaderModel
    {
        public string IntegrationLog { get; set; }
        public int StatusResponse { get; set; }
        public string SalesId { get; set; }
        public decimal TotalAmountIncTax { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal TotalAmount { get; set; }
        public decimal ExchRate { get; set; }
        public string Site { get; set; }
        public string CustInvoiceAccount { get; set; }
        public string CustAccount { get; set; }
        /// <summary>
        /// DueDate and DocumentDate are strings, so their format is set by whoever fills them.
        /// </summary>
        public string DueDate { get; set; }
        public string DocumentDate { get; set; }
        public string WebDocument { get; set; }
        public int CheckLines { get; set; }//0: Chưa check 1: đã check
        /// <summary>
        /// Not created by this type, so Lines is null until assigned.
        /// </summary>
        public List<LineModel> Lines { get; set; }
        public string Currency { get; set; }
        public string OrgWebDocument { get; set; }
        /// <summary>
        /// Named OrigSalesId here but OrgSalesId in the invoice models, so mappings by name will
        /// not pair them.
        /// </summary>
        public string OrigSalesId { get; set; }
    }
}
