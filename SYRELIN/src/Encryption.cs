using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SYRELIN
{
    /// <summary>
    /// Decrypts the licence record. The key and IV are the maker's secret and are not part of
    /// these files: the constants below are placeholders, so no real licence record decrypts
    /// with them.
    /// </summary>
    public static class Encryption
    {
        private const string c_sKey = "AES-KEY-PLACEHOLDER-0000000000-1";
        private const string c_sIV = "AES-IV-PLACEHLDR";

        /// <summary>
        /// AES decryption of a base64 record to its text. Throws when the text is not base64 or
        /// the record was not made with this key.
        /// </summary>
        public static string DecryptStringFromBase64String_Aes(string sCipherText)
        {
            byte[] cipherBytes = Convert.FromBase64String(sCipherText);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.ASCII.GetBytes(c_sKey);
                aes.IV = Encoding.ASCII.GetBytes(c_sIV);
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                using (CryptoStream cryptoStream = new CryptoStream(new MemoryStream(cipherBytes), decryptor, CryptoStreamMode.Read))
                using (StreamReader reader = new StreamReader(cryptoStream, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
