using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using BrileDor.Base;

namespace BrileDor.Utility
{
    /// <summary>
    /// Encryption of the program's stored data blobs (DES with the 8-character application key as
    /// key and IV, the same scheme Serializer uses for its encrypted files), and the short keyed
    /// hash that names the licence's registry location.
    /// </summary>
    public static class cEncryptDecrypt
    {
        #region Encrypt / Decrypt

        public static byte[] Encrypt(byte[] bytData, string sKey)
        {
            return Transform(bytData, sKey, true);
        }

        public static byte[] Decrypt(byte[] bytData, string sKey)
        {
            return Transform(bytData, sKey, false);
        }

        /// <summary>
        /// Runs bytData through DES (key and IV both the ASCII bytes of sKey) in the direction
        /// asked; null when that fails (wrong key length, data not encrypted with that key).
        /// </summary>
        private static byte[] Transform(byte[] bytData, string sKey, bool bEncrypt)
        {
            byte[] bytResult = null;
            try
            {
                using (DESCryptoServiceProvider oCryptoProvider = new DESCryptoServiceProvider())
                {
                    oCryptoProvider.Key = Encoding.ASCII.GetBytes(sKey);
                    oCryptoProvider.IV = Encoding.ASCII.GetBytes(sKey);
                    ICryptoTransform oTransform = bEncrypt ? oCryptoProvider.CreateEncryptor() : oCryptoProvider.CreateDecryptor();
                    using (MemoryStream oStream = new MemoryStream())
                    {
                        using (CryptoStream oCryptoStream = new CryptoStream(oStream, oTransform, CryptoStreamMode.Write))
                        {
                            oCryptoStream.Write(bytData, 0, bytData.Length);
                        }
                        bytResult = oStream.ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(bEncrypt ? "cEncryptDecrypt.Encrypt" : "cEncryptDecrypt.Decrypt", ex);
            }
            return bytResult;
        }

        #endregion

        #region Hash

        /// <summary>
        /// HMAC-MD5 of the UTF-8 text under the key, given as its first 8 bytes in upper-case hex
        /// (16 characters). The same text and key always give the same result.
        /// </summary>
        public static string Hash16Encrypt(string sText, string sKey)
        {
            string sHash = string.Empty;
            try
            {
                using (HMACMD5 oHmac = new HMACMD5(Encoding.UTF8.GetBytes(sKey)))
                {
                    byte[] bytHash = oHmac.ComputeHash(Encoding.UTF8.GetBytes(sText));
                    sHash = BitConverter.ToString(bytHash, 0, 8).Replace("-", string.Empty);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cEncryptDecrypt.Hash16Encrypt", ex);
            }
            return sHash;
        }

        #endregion
    }
}
