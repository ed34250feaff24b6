/*
 * One line of a request to D365: the web portal voucher, sale order number and customer account,
 * with the amount, currency, exchange rate, bank account, pay method, description and date.
 */
namespace SelvoRio.Common.Models.D365Model
{
    public class LineRequestModel
    {
        public string WebPortalVoucher { get; set; }
        public string Sonumber { get; set; }
        public string CustomerAccount { get; set; }
        public string Date { get; set; }
        public string Description { get; set; }
        public decimal ExchangeRate { get; set; }
        public decimal Amount { get; set; }
        public string BankAccountId { get; set; }
        public string Paymethod { get; set; }
        public string CurrencyCode { get; set; }
    }
}
