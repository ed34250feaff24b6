/*
 * Defines the placeholder tokens that mail templates use, a list describing each token, and the
 * names of the templates. Each token is a word wrapped in double at-signs, and
 * MailTemplateReplacementValue pairs a token with the value meant to replace it. The fields are
 * plain static fields, and the list reads each token's value once, when the class is initialized,
 * so a later change to a token field does not reach the list.
 */
namespace SelvoRio.Application.Contracts
{
    public static class MailTemplateConstants
    {
        #region Placeholders
        public static string SONumber = "@@SONumber@@";
        public static string SOAmount = "@@SOAmount@@";
        public static string CreatedHour = "@@CreatedHour@@";
        public static string CreatedMinute = "@@CreatedMinute@@";
        public static string CreatedDay = "@@CreatedDay@@";
        public static string CreatedMonth = "@@CreatedMonth@@";
        public static string CreatedYear = "@@CreatedYear@@";
        public static string CurrentFullDateTime = "@@CurrentFullDateTime@@";
        public static string SOServiceName = "@@SOServiceName@@";
        public static string InvoiceNumber = "@@InvoiceNumber@@";
        public static string RefundAmount = "@@RefundAmount@@";
        public static string SOUrl = "@@SOUrl@@";
        public static string SODetailTable = "@@SODetailTable@@";
        public static string SONumberSubject = "@@SONumberSubject@@";
        public static string NewPassword = "@@NewPassword@@";

        /// <summary>
        /// Holds one entry per token above, in the same order, each pairing the token with a short
        /// description; a new token needs its own entry here or it will not appear in this list.
        /// </summary>
        public static List<MailTemplateReplacementDto> MailTemplateReplacements = new List<MailTemplateReplacementDto>()
        {
            new MailTemplateReplacementDto
            {
                // Static field initializers run in textual order, so the token fields declared
                // above already hold their values when this list is built; moving the list above
                // them would leave every ReplacementText null.
                ReplacementText = SONumber,
                Description = "SO number"
            },
            new MailTemplateReplacementDto
            {
                ReplacementText = SOAmount,
                Description = "SO total amount"
            },
            new MailTemplateReplacementDto
            {
                ReplacementText = CreatedHour,
                Description = "Created hour"
            },
            new MailTemplateReplacementDto
            {
                ReplacementText = CreatedMinute,
                Description = "Created minute"
            },
            new MailTemplateReplacementDto
            {
                ReplacementText = CreatedDay,
                Description = "Created day"
            },
            new MailTemplateReplacementDto
            {
                ReplacementText = CreatedMonth,
                Description = "Created month"
            },
            new MailTemplateReplacementDto
            {
                ReplacementText = CreatedYear,
                Description = "Created year"
            },
            new MailTemplateReplacementDto
            {
                ReplacementText = CurrentFullDateTime,
                Description = "Current fulldate and time"
            },
            new MailTemplateReplacementDto
            {
                ReplacementText = SOServiceName,
                Description = "Service in SO"
            },
            new MailTemplateReplacementDto
            {
                ReplacementText = InvoiceNumber,
                Description = "Invoice number"
            },
            new MailTemplateReplacementDto
            {
                ReplacementText = RefundAmount,
                Description = "Refund amount"
            },
            new MailTemplateReplacementDto
            {
                ReplacementText = SOUrl,
                Description = "SO link"
            },
            new MailTemplateReplacementDto
            {
                ReplacementText = SODetailTable,
                Description = "SO table detail"
            },
            new MailTemplateReplacementDto
            {
                ReplacementText = SONumberSubject,
                Description = "SO number on subject"
            },
            new MailTemplateReplacementDto
            {
                ReplacementText = NewPassword,
                Description = "New password"
            },
        };
        #endregion
        #region Mail Templates
        /// <summary>
        /// Template names are plain identifiers without at-signs, so they are not tokens and do not
        /// appear in MailTemplateReplacements.
        /// </summary>
        public static string TemplateCreateRefundRequestToCustomer = "CreateRefundRequestToCustomer";
        public static string TemplateCreateRefundRequestToBriladex = "CreateRefundRequestToBriladex";
        public static string TemplateSONeedApprovalVerifyRejected = "SONeedApprovalVerifyRejected";
        public static string TemplateSONeedApprovalCreateSuccess = "SONeedApprovalCreateSuccess";
        public static string TemplateSONoNeedApprovalPaidSuccess = "SONoNeedApprovalPaidSuccess";
        public static string TemplateSONoNeedApprovalCreateInvoiceSuccess = "SONoNeedApprovalCreateInvoiceSuccess";
        public static string TemplateRejectRefundRequest = "RejectRefundRequest";
        public static string TemplateSONeedApprovalCreateInvoiceSuccess = "SONeedApprovalCreateInvoiceSuccess";
        public static string TemplateSONeedApprovalVerifySuccess = "SONeedApprovalVerifySuccess";
        public static string TemplateSONoNeedApprovalVerifyRejected = "SONoNeedApprovalVerifyRejected";
        /// <summary>
        /// These last two names drop the Template prefix used by the ones above.
        /// </summary>
        public static string NotifyToCustomerWhenCleanUpSO = "NotifyToCustomerWhenCleanUpSO";
        public static string ResetPassword = "ResetPassword";
        #endregion
    }

    /// <summary>
    /// Describes a token for display, with the token text and a readable description.
    /// </summary>
    public class MailTemplateReplacementDto
    {
        public string ReplacementText { get; set; }
        public string Description { get; set; }

    }

    /// <summary>
    /// Pairs a token with the value meant to replace it; the constructor sets both, and both
    /// properties stay settable afterwards.
    /// </summary>
    public class MailTemplateReplacementValue
    {
        public string ReplacementText { get; set; }
        public string Value { get; set; }

        public MailTemplateReplacementValue(string replacementText, string value)
        {
            ReplacementText = replacementText;
            Value = value;
        }

    }

}
