using System;
using System.Security.Cryptography;
using System.Text;

namespace SelvoRio.Common.Helpers
{
    /// <summary>
    ///     The payment gateway's signatures: the upper-case hex SHA-512 of the signed text (for a notice:
    ///     checksum key, response data, then the sender's address), the way the order is signed too.
    /// </summary>
    public static class XmlHelper
    {
        public static string HashString(string text) => Convert.ToHexString(SHA512.HashData(Encoding.UTF8.GetBytes(text ?? "")));

        public static bool VerifyHashString(string text, string hash)
        {
            if (string.IsNullOrEmpty(hash))
                return false;
            var expected = HashString(text);
            return CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(expected), Encoding.ASCII.GetBytes(hash.ToUpperInvariant()));
        }
    }
}
