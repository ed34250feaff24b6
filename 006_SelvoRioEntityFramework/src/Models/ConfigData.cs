namespace SelvoRio.EntityFramework.Models
{
    /// <summary>
    ///     The application settings kept in CoreConfig: each property is filled from the row whose Name is
    ///     the property's name.
    /// </summary>
    public class ConfigData
    {
        public string SMTP_SERVER { get; set; }
        public string SMTP_EMAIL { get; set; }
        public string SMTP_PASSWORD { get; set; }
        public string EMAIL_SENDER { get; set; }
        public string EMAIL_CC { get; set; }
        public string BRILADEX_BANK_ACCOUNT_RECEIPT { get; set; }
        public string BRILADEX_BANK_ACCOUNT_RECEIPT_IS_LEDGER { get; set; }
        public string BRILADEX_BANK_ACCOUNT_RECEIPT_CASH { get; set; }
        public string BRILADEX_BANK_ACCOUNT_RECEIPT_CASH_IS_LEDGER { get; set; }
    }
}
