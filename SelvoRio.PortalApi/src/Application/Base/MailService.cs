/*
 * Builds a MIME message from MailData and sends it over one MailKit SMTP connection per call,
 * reporting the outcome as true or false instead of throwing.
 */
using MailKit.Net.Smtp;
using MailKit.Security;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using MimeKit;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Application.Contracts.Systems;

namespace SelvoRio.Application.Base;

/// <summary>
/// Sends mail over SMTP with the settings of CoreConfig (SMTP_SERVER as host:port, SMTP_EMAIL and
/// SMTP_PASSWORD, no sign-in where the password is empty, EMAIL_SENDER as the sender).
/// </summary>
public class MailService : IMailService
{
    private readonly IServiceScopeFactory _scopeFactory;
    private readonly ILogger<MailService> _logger;

    public MailService(IServiceScopeFactory scopeFactory, ILogger<MailService> logger)
    {
        _scopeFactory = scopeFactory;
        _logger = logger;
    }

    public async Task<bool> SendAsync(MailData mailData, CancellationToken ct = default)
    {
        try
        {
            EntityFramework.Models.ConfigData config;
            // The scope is disposed once the config is read, before any network work starts.
            using (var scope = _scopeFactory.CreateScope())
            {
                config = scope.ServiceProvider.GetRequiredService<ICoreConfigService>().GetAppConfig();
            }

            var message = new MimeMessage();
            // MailboxAddress.Parse throws on a malformed address, and the catch below then turns
            // that into false.
            message.From.Add(MailboxAddress.Parse(string.IsNullOrEmpty(config.EMAIL_SENDER) ? config.SMTP_EMAIL : config.EMAIL_SENDER));
            message.To.AddRange(mailData.To.Where(x => !string.IsNullOrWhiteSpace(x)).Select(MailboxAddress.Parse));
            // A null Cc list is treated as empty, and blank entries are skipped in both lists.
            message.Cc.AddRange((mailData.Cc ?? new List<string>()).Where(x => !string.IsNullOrWhiteSpace(x)).Select(MailboxAddress.Parse));
            message.Subject = mailData.Subject ?? string.Empty;
            var body = new BodyBuilder { HtmlBody = mailData.Body };
            foreach (var image in mailData.LinkedImages ?? new List<LinkedImage>())
            {
                // The content id lets the HTML body refer to the image as cid:<id>; invalid base64
                // throws and ends in false.
                var resource = body.LinkedResources.Add(image.ContentId + ".png", Convert.FromBase64String(image.Image), new ContentType("image", "png"));
                resource.ContentId = image.ContentId;
            }
            message.Body = body.ToMessageBody();

            // "host:587" connects to host on port 587, a value with no colon uses port 25, and a
            // port that is not numeric makes int.Parse throw.
            var server = (config.SMTP_SERVER ?? string.Empty).Split(':');
            using var client = new SmtpClient();
            await client.ConnectAsync(server[0], server.Length > 1 ? int.Parse(server[1]) : 25, SecureSocketOptions.Auto, ct);
            // Without a password the mail is sent without signing in.
            if (!string.IsNullOrEmpty(config.SMTP_PASSWORD))
                await client.AuthenticateAsync(config.SMTP_EMAIL, config.SMTP_PASSWORD, ct);
            await client.SendAsync(message, ct);
            await client.DisconnectAsync(true, ct);
            return true;
        }
        catch (Exception ex)
        {
            // Every failure, cancellation included, is logged with the subject and reported as
            // false.
            _logger.LogError(ex, "Sending the mail \"{Subject}\" failed", mailData.Subject);
            return false;
        }
    }
}
