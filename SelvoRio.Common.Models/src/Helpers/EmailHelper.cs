namespace SelvoRio.Common.Helpers
{
    public static class EmailHelper
    {
        /// <summary>The addresses of a list written with ';' or ',' between them, empty ones left out.</summary>
        public static List<string> GetMailList(string emails)
        {
            return (emails ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
        }
    }
}
