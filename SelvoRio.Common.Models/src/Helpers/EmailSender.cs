/*
 * Sends one HTML mail over SMTP, taking the server, credentials, sender, subject, body and
 * recipients from a SendMailModel; IEmailSender gives callers the single send method.
 */
using System.Net;
using System.Net.Mail;
using SelvoRio.Common.Models;

namespace SelvoRio.Common.Helpers
{
    public interface IEmailSender
    {
        Task SendEmailAsync(SendMailModel model);
    }

    /// <summary>Sends the mail through the SMTP server the model names.</summary>
    public class EmailSender : IEmailSender
    {
        public async Task SendEmailAsync(SendMailModel model)
        {
            // SmtpServer is a host or host:port; for example "mailhost:587" gives port 587, and a
            // bare "mailhost" gives port 25.
            var server = (model.SmtpServer ?? string.Empty).Split(':');
            using var client = new SmtpClient(server[0], server.Length > 1 ? int.Parse(server[1]) : 25) { EnableSsl = model.EnableSsl };
            // Credentials are set only when a password is given; otherwise the client sends
            // without logging in.
            if (!string.IsNullOrEmpty(model.SmtpPassword))
                client.Credentials = new NetworkCredential(model.SmtpEmail, model.SmtpPassword);
            // The body is always sent as HTML; an invalid Sender makes MailAddress throw before
            // anything is sent.
            using var message = new MailMessage { From = new MailAddress(model.Sender), Subject = model.Subject, Body = model.Body, IsBodyHtml = true };
            foreach (var reciver in model.Recivers ?? Array.Empty<string>())
                message.To.Add(reciver);
            await client.SendMailAsync(message);
        }
    }
}
