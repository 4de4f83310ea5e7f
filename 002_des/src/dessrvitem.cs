/*
 * Encrypts and decrypts strings with DES in ECB mode and PKCS7 padding, using a key forced to 8
 * characters and Base64 as the text form of the ciphertext. Encode turns UTF-8 text into Base64
 * ciphertext, and Decode restores escape tokens and then reverses Encode with the same key. Both
 * return an empty string when any exception is thrown.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace des
{
    public static class dessrvitem
    {
        /// <summary>
        /// Encrypt
        /// </summary>
        /// <param name="str"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string Encode(string str, string key)
        {
            try
            {
                // The key is made exactly 8 characters long to fit the 8-byte DES key: "abc" gets
                // five trailing spaces, and "abcdefghij" becomes "abcdefgh".
                if (key.Length < 8) key = key.PadRight(8, ' ');
                if (key.Length > 8) key = key.Substring(0, 8);
                DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
                provider.Key = Encoding.UTF8.GetBytes(key);
                provider.Mode = CipherMode.ECB;
                provider.Padding = PaddingMode.PKCS7;
                MemoryStream mStream = new MemoryStream();
                // Plaintext written into this stream comes out as ciphertext in mStream; in ECB
                // mode the IV is not used.
                System.Security.Cryptography.CryptoStream cStream = new System.Security.Cryptography.CryptoStream(mStream, provider.CreateEncryptor(provider.Key, provider.IV), CryptoStreamMode.Write);//向流中写入数据
                byte[] toEncryptArray = Encoding.UTF8.GetBytes(str); //把字符串转成字节
                cStream.Write(toEncryptArray, 0, toEncryptArray.Length);
                // FlushFinalBlock pads and writes the last block, which would otherwise be missing
                // from mStream.
                cStream.FlushFinalBlock();
                return Convert.ToBase64String(mStream.ToArray());
            }
            catch (Exception)
            {
                // A null input or key also ends up here as an empty string.
                return String.Empty;
            }
        }

        /// <summary>
        /// Decrypt
        /// </summary>
        /// <param name="str"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string Decode(string str, string key)
        {
            try
            {
                //应对注册表键值保存后前缀转移符号消失问题
                str = str.Replace("%2B", "+");
                // Same mapping as in Encode's caller: %2A to {, %2C to }, %2D to a double quote.
                str = str.Replace("%2A", "{");
                str = str.Replace("%2C", "}");
                str = str.Replace("%2D", "\"");

                if (key.Length < 8) key = key.PadRight(8, ' ');
                if (key.Length > 8) key = key.Substring(0, 8);
                DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
                provider.Key = Encoding.UTF8.GetBytes(key);
                provider.Mode = CipherMode.ECB;
                provider.Padding = PaddingMode.PKCS7;
                MemoryStream mStream = new MemoryStream();
                System.Security.Cryptography.CryptoStream cStream = new System.Security.Cryptography.CryptoStream(mStream, provider.CreateDecryptor(provider.Key, provider.IV), CryptoStreamMode.Write);
                // Invalid Base64 throws here and reaches the empty-string return.
                byte[] toDecryptArray = Convert.FromBase64String(str);
                cStream.Write(toDecryptArray, 0, toDecryptArray.Length);
                cStream.FlushFinalBlock();
                return Encoding.UTF8.GetString(mStream.ToArray());
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }
    }
}
