namespace SelvoRio.Application.Contracts.Base;

/// <summary>One mail: the recipients, the subject, the HTML body and the images the body shows by content id.</summary>
public class MailData
{
    public List<string> To { get; set; } = new List<string>();
    public List<string> Cc { get; set; } = new List<string>();
    public string Subject { get; set; }
    public string Body { get; set; }
    public List<LinkedImage> LinkedImages { get; set; } = new List<LinkedImage>();
}
