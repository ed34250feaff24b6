/*
 * Hashes and checks passwords with BCrypt, makes random passwords, and encrypts config text with
 * AES-CBC plus an HMAC-SHA256 tag. Both keys are derived by SHA-256 from one constant. The
 * encrypted form is the IV, then the cipher, then a 32-byte MAC over both, in Base64.
 * StringDecrypt checks the MAC before it decrypts. BCryptHashHelper only forwards to Hash.
 */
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
            // Empty input is rejected before BCrypt runs, and a hash that BCrypt cannot parse
            // gives false instead of an exception.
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
            // The letters I, O, l and o and the digits 0 and 1 are left out because they are easy
            // to confuse.
            const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnpqrstuvwxyz23456789";
            return new string(Enumerable.Range(0, length).Select(_ => chars[RandomNumberGenerator.GetInt32(chars.Length)]).ToArray());
        }

        /// <summary>
        ///     Base64 of IV, cipher and their HMAC: at least 88 characters, so CoreConfigService can take a
        ///     value of 64 or more characters for one already encrypted.
        /// </summary>
        public static string StringEncrypt(string value)
        {
            using var aes = NewAes();
            // Aes.Create gives a new random IV on each call, so the same text encrypts differently
            // each time. The 16-byte IV goes first so that decryption can read it back.
            var data = aes.IV.Concat(aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV)).ToArray();
            return Convert.ToBase64String(data.Concat(HMACSHA256.HashData(MacKey(), data)).ToArray());
        }

        public static string StringDecrypt(string value)
        {
            var data = Convert.FromBase64String(value);
            using var aes = NewAes();
            // A 5-byte text gives 16 IV bytes, 16 cipher bytes after padding and 32 MAC bytes, 64
            // in all, so shorter data cannot be a value. The MAC is compared in fixed time.
            if (data.Length < 64 || !CryptographicOperations.FixedTimeEquals(HMACSHA256.HashData(MacKey(), data.AsSpan(0, data.Length - 32)), data.AsSpan(data.Length - 32)))
                throw new CryptographicException("Not a value of StringEncrypt.");
            return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16, data.Length - 48), data.AsSpan(0, 16)));
        }

        /// <summary>
        /// Adding ".Mac" to the constant makes the MAC key differ from the AES key.
        /// </summary>
        private static byte[] MacKey() => SHA256.HashData(Encoding.UTF8.GetBytes(Key + ".Mac"));

        private static Aes NewAes()
        {
            var aes = Aes.Create();
            // SHA-256 gives 32 bytes, so the cipher is AES-256.
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(Key));
            return aes;
        }
    }

    public static class BCryptHashHelper
    {
        public static string ComputeHash(string value) => EncryptHelper.Hash(value);
    }
}
