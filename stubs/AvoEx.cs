// Stand-in for the AES asset (AvoEx.AesEncryptor): Base64 text to AES-128-CBC with PKCS7 padding,
// with the key and IV below, to UTF-8. The README shows the openssl commands for the data files.
using System;
using System.Security.Cryptography;
using System.Text;

namespace AvoEx
{
    public static class AesEncryptor
    {
        static readonly byte[] key = Encoding.ASCII.GetBytes("WordPuzzleKey128");
        static readonly byte[] iv = Encoding.ASCII.GetBytes("WordPuzzleIV0128");

        public static string Decrypt(string base64)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(base64), iv, PaddingMode.PKCS7));
            }
        }
    }
}
