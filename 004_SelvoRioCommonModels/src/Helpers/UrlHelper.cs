using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SelvoRio.Common.Helpers
{
    public static class UrlHelper
    {
        /// <summary>
        ///     The URL slug of a title: lower case, Vietnamese marks and đ taken off, words joined by '-', cut to at
        ///     most maxLength characters at a word boundary.
        /// </summary>
        public static string GenerateSlug(string text, int maxLength)
        {
            var plain = new StringBuilder();
            foreach (var c in (text ?? string.Empty).Replace('đ', 'd').Replace('Đ', 'D').Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    plain.Append(c);
            }
            var slug = Regex.Replace(plain.ToString().ToLowerInvariant(), "[^a-z0-9]+", "-").Trim('-');
            if (slug.Length > maxLength)
            {
                slug = slug.Substring(0, maxLength);
                var lastDash = slug.LastIndexOf('-');
                slug = (lastDash > 0 ? slug.Substring(0, lastDash) : slug).Trim('-');
            }
            return slug;
        }
    }
}
