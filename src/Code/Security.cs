using System;
using System.Configuration;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace Utils
{
    /// <summary>
    /// Seals text for a query string: AES with a random IV, then an HMAC over both, under keys made from
    /// web.config's SecurityKey. Authorize.aspx opens its "data" parameter with Decrypt.
    /// </summary>
    public static class Security
    {
        //-- first 32 bytes: the AES key; last 32 bytes: the HMAC key
        private static byte[] GetKeys()
        {
            using (SHA512 sha = SHA512.Create())
            {
                return sha.ComputeHash(Encoding.UTF8.GetBytes(ConfigurationManager.AppSettings["SecurityKey"]));
            }
        }

        public static string Encrypt(string text)
        {
            byte[] arrayKeys = GetKeys();
            byte[] arrayPlain = Encoding.UTF8.GetBytes(text);

            using (Aes aes = Aes.Create())
            using (HMACSHA256 hmac = new HMACSHA256(arrayKeys.Skip(32).ToArray()))
            {
                aes.Key = arrayKeys.Take(32).ToArray();
                byte[] arraySealed = aes.IV.Concat(aes.CreateEncryptor().TransformFinalBlock(arrayPlain, 0, arrayPlain.Length)).ToArray();
                return HttpServerUtility.UrlTokenEncode(arraySealed.Concat(hmac.ComputeHash(arraySealed)).ToArray());
            }
        }

        // Gives "" for a missing, malformed or altered value.
        public static string Decrypt(string data)
        {
            try
            {
                byte[] arrayKeys = GetKeys();
                byte[] arrayData = HttpServerUtility.UrlTokenDecode(data);
                byte[] arraySealed = arrayData.Take(arrayData.Length - 32).ToArray();

                using (Aes aes = Aes.Create())
                using (HMACSHA256 hmac = new HMACSHA256(arrayKeys.Skip(32).ToArray()))
                {
                    if (!hmac.ComputeHash(arraySealed).SequenceEqual(arrayData.Skip(arraySealed.Length))) return string.Empty;

                    aes.Key = arrayKeys.Take(32).ToArray();
                    aes.IV = arraySealed.Take(16).ToArray();
                    return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(arraySealed, 16, arraySealed.Length - 16));
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
