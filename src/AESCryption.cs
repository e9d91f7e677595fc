/*
 * Encrypts strings with 128-bit AES in CBC mode with PKCS7 padding and returns Base64, and
 * reverses that. The one-argument overloads pass the class constants as IV and key. Both
 * directions build their cipher through CreateAES, so decryption only succeeds with the same IV
 * and key strings used to encrypt.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public static class AESCryption
{
    private const string AES_IV = "REPLACE_WITH_IV_";
    private const string AES_Key = "REPLACE_WITH_KEY";


    public static string Encrypt(string text)
    {
        return Encrypt(text, AES_IV, AES_Key);
    }

    /// <summary>
    /// AES加密
    /// </summary>
    public static string Encrypt(string text, string iv, string key)
    {
        using (RijndaelManaged aes = CreateAES(iv, key))
        {
            ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);
            byte[] bytes = null;
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                {
                    using (StreamWriter sw = new StreamWriter(cs))
                    {
                        sw.Write(text);
                    }
                    // ToArray runs only after the writer is disposed, because closing it also
                    // closes the CryptoStream, which writes the last padded block;
                    // MemoryStream.ToArray still works on a closed stream.
                    bytes = ms.ToArray();
                }
            }

            // PKCS7 always adds 1 to 16 bytes: a 5-byte UTF-8 text gives 16 cipher bytes (24
            // Base64 characters), a 16-byte text gives 32 bytes (44 characters).
            return Convert.ToBase64String(bytes);
        }
    }

    public static string Decrypt(string cipher)
    {
        return Decrypt(cipher, AES_IV, AES_Key);
    }

    /// <summary>
    /// AES解密
    /// </summary>
    /// <param name="cipher">密文</param>
    public static string Decrypt(string cipher, string iv, string key)
    {
        using (RijndaelManaged aes = CreateAES(iv, key))
        {
            ICryptoTransform decrytor = aes.CreateDecryptor(aes.Key, aes.IV);
            string value = string.Empty;

            // Input that is not valid Base64 throws FormatException here.
            using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(cipher)))
            {
                using (CryptoStream cs = new CryptoStream(ms, decrytor, CryptoStreamMode.Read))
                {
                    using (StreamReader sr = new StreamReader(cs))
                    {
                        value = sr.ReadToEnd();
                    }
                }
            }

            return value;
        }
    }

    /// <summary>
    /// 创建AES
    /// </summary>
    /// <param name="iv">向量</param>
    /// <param name="key">密钥</param>
    private static RijndaelManaged CreateAES(string iv, string key)
    {
        RijndaelManaged aes = new RijndaelManaged();
        aes.BlockSize = 128;
        aes.KeySize = 128;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        // The IV must encode to exactly 16 bytes to match the 128-bit block, and setting Key
        // replaces the KeySize set above with the key's own length.
        aes.IV = Encoding.UTF8.GetBytes(iv);
        aes.Key = Encoding.UTF8.GetBytes(key);

        return aes;
    }
}
