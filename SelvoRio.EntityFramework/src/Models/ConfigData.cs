/*
 * Holds the application settings as string properties with no logic of its own, so any property
 * that is never filled stays null.
 */
namespace SelvoRio.EntityFramework.Models
{
    /// <summary>
    ///     The application settings kept in CoreConfig: each property is filled from the row whose Name is
    ///     the property's name.
    /// </summary>
    public class ConfigData
    {
        /// <summary>
        /// Every property name here must stay equal to a CoreConfig.Name value; renaming one cuts
        /// it off from its stored setting.
        /// </summary>
        public string SMTP_SERVER { get; set; }
        public string SMTP_EMAIL { get; set; }
        public string SMTP_PASSWORD { get; set; }
        public string EMAIL_SENDER { get; set; }
        public string EMAIL_CC { get; set; }
        public string FACEBOOK_ANALYSIS { get; set; }
        public string GOOGLE_ANALYSIS { get; set; }
        public string MAIL_CHIMP { get; set; }
        public string REGISTER_FORM_TEXT { get; set; }
        public string REGISTER_FORM_TITLE { get; set; }
        public string ORDER_NOTIFY_EMAIL_SUBJECT { get; set; }
        public string FORGOT_PASSWORD_EMAIL_SUBJECT { get; set; }
        public string FORGOT_PASSWORD_EMAIL_BODY { get; set; }
        public string BRILADEX_BANK_ACCOUNT_RECEIPT { get; set; }
        /// <summary>
        /// Stored as text like every property here; no conversion to another type happens in this
        /// class.
        /// </summary>
        public string BRILADEX_BANK_ACCOUNT_RECEIPT_IS_LEDGER { get; set; }
        public string BRILADEX_BANK_ACCOUNT_RECEIPT_CASH { get; set; }
        public string BRILADEX_BANK_ACCOUNT_RECEIPT_CASH_IS_LEDGER { get; set; }
        public string ORDER_NOTIFY_EMAIL_BODY { get; set; }
    }
}
