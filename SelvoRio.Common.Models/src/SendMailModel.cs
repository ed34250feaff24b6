namespace SelvoRio.Common.Models
{
    /// <summary>One mail and the SMTP settings to send it with (the SMTP_* CoreConfig rows).</summary>
    public class SendMailModel
    {
        /// <summary>host or host:port.</summary>
        public string SmtpServer { get; set; }
        public string SmtpEmail { get; set; }
        public string SmtpPassword { get; set; }
        public bool EnableSsl { get; set; }
        public string Sender { get; set; }
        public string[] Recivers { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
