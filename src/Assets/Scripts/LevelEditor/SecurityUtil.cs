/*
 * Encrypts and decrypts strings with DES under a shared static key, carrying ciphertext as
 * uppercase hex. DesEncrypt encodes the text as UTF-8, encrypts it in ECB mode with PKCS7 padding
 * and writes each byte as two hex digits; DesDecrypt parses those pairs back to bytes and reverses
 * the steps. Key must be set before either call; failures are caught and written to the console,
 * leaving the result empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using System.Security.Cryptography;

namespace Fenrirel
{
    public static class SecurityUtil
    {
        public static string Key
        {
            get { return key; }
            set { key = value; }
        }

        private static string key = string.Empty;

        /// <summary>
        /// 加密方法
        /// </summary>
        /// <param name="strEncryptString">待加密字符串</param>
        /// <returns>加密后字符串</returns>
        public static string DesEncrypt(string strEncryptString)
        {
            StringBuilder strBuilder = new StringBuilder();
            try
            {
                // Only the first eight characters of key are used, and they must encode to eight
                // UTF-8 bytes for DES; a shorter key makes Substring throw, which the catch turns
                // into an empty result.
                byte[] byKey = Encoding.UTF8.GetBytes(key.Substring(0, 8));
                byte[] IV = byKey;
                byte[] byEnStr = Encoding.UTF8.GetBytes(strEncryptString);

                using DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
                DES.Mode = CipherMode.ECB;
                DES.Padding = PaddingMode.PKCS7;

                using MemoryStream ms = new MemoryStream();
                using ICryptoTransform transform = DES.CreateEncryptor(byKey, IV);
                using CryptoStream cryStream = new CryptoStream(ms, transform,
                                                               CryptoStreamMode.Write);
                cryStream.Write(byEnStr, 0, byEnStr.Length);
                // FlushFinalBlock adds the PKCS7 padding, so output is whole 8-byte blocks: "ab"
                // encrypts to 8 bytes, 16 hex characters.
                cryStream.FlushFinalBlock();
                foreach (byte by in ms.ToArray())
                {
                    // Each byte becomes two uppercase hex digits, the format DesDecrypt parses.
                    strBuilder.AppendFormat("{0:X2}", by);
                }
            }
            catch (Exception err)
            {
                Console.WriteLine(err);
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// 解密方法
        /// </summary>
        /// <param name="strDecryptString">待解密字符串</param>
        /// <returns>解密后字符串</returns>
        public static string DesDecrypt(string strDecryptString)
        {
            string builder = string.Empty;
            try
            {
                byte[] byKey = Encoding.UTF8.GetBytes(key.Substring(0, 8));
                byte[] IV = byKey;
                // Two hex characters make one byte; an odd trailing character is ignored, and a
                // non-hex pair throws and gives an empty result.
                byte[] byEnStr = new byte[strDecryptString.Length / 2];
                for (int x = 0; x < strDecryptString.Length / 2; x++)
                {
                    int temp = Convert.ToInt32(strDecryptString.Substring(x * 2, 2), 16);
                    byEnStr[x] = (byte)temp;
                }

                using DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
                DES.Mode = CipherMode.ECB;
                DES.Padding = PaddingMode.PKCS7;

                using MemoryStream ms = new MemoryStream();
                using ICryptoTransform transform = DES.CreateDecryptor(byKey, IV);
                using CryptoStream cryStream = new CryptoStream(ms, transform,
                                                               CryptoStreamMode.Write);
                cryStream.Write(byEnStr, 0, byEnStr.Length);
                cryStream.FlushFinalBlock();
                // Trailing null characters are trimmed from the decoded text.
                builder = Encoding.UTF8.GetString(ms.ToArray()).TrimEnd('\0');
            }
            catch (Exception err)
            {
                Console.WriteLine(err);
            }
            return builder;
        }
    }
}
