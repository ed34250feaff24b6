using System.Security.Cryptography;
using System.Text;

namespace SelvoRio.Common.Helpers
{
    /// <summary>
    ///     Password hashes (BCrypt, the format BCryptHashHelper writes too, so either signs in) and the
    ///     reversible encryption of config values (AES).
    /// </summary>
    public static class EncryptHelper
    {
        private const string Key = "SelvoRio.Config.Encryption.Key";

        public static string Hash(string value) => BCrypt.Net.BCrypt.HashPassword(value);

        public static bool ValidateHash(string value, string hash)
        {
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(hash))
                return false;
            try
            {
                return BCrypt.Net.BCrypt.Verify(value, hash);
            }
            catch (BCrypt.Net.SaltParseException)
            {
                return false;
            }
        }

        public static string RandomPassword(int length = 8)
        {
            const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnpqrstuvwxyz23456789";
            return new string(Enumerable.Range(0, length).Select(_ => chars[RandomNumberGenerator.GetInt32(chars.Length)]).ToArray());
        }

        public static string StringEncrypt(string value)
        {
            using var aes = NewAes();
            var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
            return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
        }

        public static string StringDecrypt(string value)
        {
            var data = Convert.FromBase64String(value);
            using var aes = NewAes();
            return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
        }

        private static Aes NewAes()
        {
            var aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(Key));
            return aes;
        }
    }

    public static class BCryptHashHelper
    {
        public static string ComputeHash(string value) => EncryptHelper.Hash(value);
    }
}
