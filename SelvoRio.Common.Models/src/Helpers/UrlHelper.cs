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

        /// <summary>The slug itself, or else the first of slug-1, slug-2, ... that isTaken says no other record holds.</summary>
        public static string FreeSlug(string slug, Func<string, bool> isTaken)
        {
            var free = slug;
            for (var i = 1; isTaken(free); i++)
                free = $"{slug}-{i}";
            return free;
        }
    }
}
