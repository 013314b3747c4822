/*
 * Encrypts and decrypts strings with AES in ECB mode and PKCS7 padding, producing and reading
 * Base64 text. Both methods derive a 16-byte key by hashing the static key string with MD5, so
 * text decrypts only while key holds the value it was encrypted with.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class SceretString : MonoBehaviour {

    public static string key = "YOUR_ENCRYPTION_KEY";

    public static string Encrypt(string toEncrypt)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(key));

        byte[] entextbyte = Encoding.UTF8.GetBytes(toEncrypt);

        RijndaelManaged rijndael = new RijndaelManaged();

        rijndael.Key = bytes;
        rijndael.Mode = CipherMode.ECB;
        rijndael.Padding = PaddingMode.PKCS7;

        ICryptoTransform transform = rijndael.CreateEncryptor();
        // PKCS7 always adds padding. A 5-byte input becomes one 16-byte block and 24 Base64
        // characters, and a 16-byte input becomes 32 bytes.
        byte[] result = transform.TransformFinalBlock(entextbyte, 0, entextbyte.Length);

        return Convert.ToBase64String(result, 0, result.Length);
    }

    public static string Decrypt(string toDecrypt)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(key));

        // Input that is not valid Base64 throws FormatException. Data without valid PKCS7 padding
        // throws CryptographicException at TransformFinalBlock.
        byte[] detextbytes = Convert.FromBase64String(toDecrypt);

        RijndaelManaged rijndael = new RijndaelManaged();

        rijndael.Key = bytes;
        rijndael.Mode = CipherMode.ECB;
        rijndael.Padding = PaddingMode.PKCS7;

        ICryptoTransform transform = rijndael.CreateDecryptor();
        byte[] result = transform.TransformFinalBlock(detextbytes, 0, detextbytes.Length);

        return Encoding.UTF8.GetString(result);
    }
}
