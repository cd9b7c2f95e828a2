/*
 * Encrypts and decrypts strings with DES, using the key from EncryptKey and a fixed IV. Text
 * becomes bytes through EncodingMode, which is UTF-16 by default, and ciphertext travels as
 * Base64. One DES provider is created per instance and reused for every call. A string round-trips
 * only when both directions use the same key and encoding. The IV has no setter, so the same text
 * under the same key always gives the same output.
 */
namespace Ideas
{
    using System;
    using System.Data;
    using System.IO;
    using System.Security.Cryptography;
    /// <summary>
    /// 加密数据
    /// </summary>
    public class Encrypt
    {
        private DES des;
        private string iv = "12345678";
        private string key = "12345678";
        private System.Text.Encoding encoding;

        /// <summary>
        /// 构造函数
        /// </summary>
        public Encrypt()
        {
            des = new DESCryptoServiceProvider();
            encoding = new System.Text.UnicodeEncoding();
        }
        /// <summary>
        /// 加密key
        /// </summary>
        public string EncryptKey
        {
            get { return key; }
            set { key = value; }
        }
        /// <summary>
        /// 返回编码方式
        /// </summary>
        public System.Text.Encoding EncodingMode
        {
            get { return encoding; }
            set { encoding = value; }
        }
        /// <summary>
        /// 用des算法加密字符串
        /// </summary>
        /// <param name="str">要加密的数据</param>
        /// <returns></returns>
        public string EncryptString(string str)
        {
            byte[] rgbIV = System.Text.Encoding.ASCII.GetBytes(iv);
            // DES takes an 8-byte key, so EncryptKey must be exactly 8 ASCII characters or
            // creating the transform throws.
            byte[] key = System.Text.Encoding.ASCII.GetBytes(EncryptKey);
            byte[] inputByteArray = EncodingMode.GetBytes(str);
            byte[] ret;

            ICryptoTransform ct = des.CreateEncryptor(key, rgbIV);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, ct, CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock adds the padding. With the default UTF-16 encoding, "ab" is 4 bytes,
            // padded to one 8-byte block, which gives 12 Base64 characters.
            cs.FlushFinalBlock();
            ret = ms.ToArray();
            cs.Close();
            ms.Close();
            return Convert.ToBase64String(ret);
        }
        /// <summary>
        /// 用des算法解密字符串
        /// </summary>
        /// <param name="str">要解密的数据</param>
        /// <returns></returns>
        public string DecryptString(string str)
        {
            byte[] rgbIV = System.Text.Encoding.ASCII.GetBytes(iv);
            byte[] key = System.Text.Encoding.ASCII.GetBytes(EncryptKey);
            byte[] inputByteArray = Convert.FromBase64String(str);
            // Ciphertext is never shorter than the plaintext it holds, so a buffer of its length
            // always fits. count records how many bytes the read loop actually got.
            byte[] ret = new byte[inputByteArray.Length];
            int count = 0, read;

            ICryptoTransform ct = des.CreateDecryptor(key, rgbIV);
            MemoryStream ms = new MemoryStream(inputByteArray);
            CryptoStream cs = new CryptoStream(ms, ct, CryptoStreamMode.Read);
            try
            {
                while ((read = cs.Read(ret, count, ret.Length - count)) > 0) count += read;
            }
            catch (System.Exception ex)
            {
                // Read failures such as a padding error surface as ApplicationException carrying
                // only the original message. Bad Base64 throws earlier, as FormatException,
                // outside this try.
                throw new ApplicationException(ex.Message);
            }
            finally
            {
                try
                {
                    ms.Close();
                    cs.Close();
                }
                catch
                { }
            }
            return EncodingMode.GetString(ret, 0, count);
        }
    }
}
