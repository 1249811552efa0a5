using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Linq;
using System.Text;

namespace TWS_Context
{
    public class CHelps
    {
        /// <summary>
        /// Decrypts a stored password with the key of the CryptKey app setting.
        /// </summary>
        public static string Uncrypt(string text)
        {
            return Uncrypt(text, ConfigurationManager.AppSettings["CryptKey"]);
        }

        /// <summary>
        /// Decrypts a stored password: base64 of "Salted__", an 8-byte salt and the AES-256-CBC
        /// cipher text, key and IV derived from the key by PBKDF2-SHA256 (10000 rounds), as
        /// "openssl enc -aes-256-cbc -pbkdf2 -a -A" writes it.
        /// </summary>
        public static string Uncrypt(string text, string key)
        {
            byte[] data = Convert.FromBase64String(text);
            byte[] salt = new byte[8];
            Array.Copy(data, 8, salt, 0, 8);
            byte[] derived = new Rfc2898DeriveBytes(key, salt, 10000, HashAlgorithmName.SHA256).GetBytes(48);
            using (Aes aes = Aes.Create())
            {
                aes.Key = derived.Take(32).ToArray();
                aes.IV = derived.Skip(32).ToArray();
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 16, data.Length - 16));
            }
        }
    }
}
