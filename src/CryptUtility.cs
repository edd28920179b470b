/*
 * Encrypts and decrypts with DES in three layers per direction. String keys and IVs become ASCII
 * bytes, and string text travels as UTF-8 bytes wrapped in base64. The byte overloads run a
 * CryptoStream into a MemoryStream, and each string overload only converts and forwards to the
 * next layer.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

public class CryptUtility
{
    public static string DESEncrypt(string strPlain, string strDESKey, string strDESIV)
    {
        // The provider expects an 8-byte key and IV, so each string must be 8 ASCII characters;
        // other lengths make CreateEncryptor throw.
        byte[] bytesDESKey = ASCIIEncoding.ASCII.GetBytes(strDESKey);
        byte[] bytesDESIV = ASCIIEncoding.ASCII.GetBytes(strDESIV);
        return DESEncrypt(strPlain, bytesDESKey, bytesDESIV);
    }

    public static string DESEncrypt(string strPlain, byte[] bytesDESKey, byte[] bytesDESIV)
    {
        byte[] bytesPlain = Encoding.UTF8.GetBytes(strPlain);
        byte[] bytesCipher = DESEncrypt(bytesPlain, bytesDESKey, bytesDESIV);
        // Padding rounds the cipher up to whole 8-byte blocks: 5 plain bytes give 8 cipher bytes
        // and 12 base64 characters, while 8 plain bytes give 16 cipher bytes.
        return Convert.ToBase64String(bytesCipher);
    }

    public static byte[] DESEncrypt(byte[] bytesPlain, byte[] bytesDESKey, byte[] bytesDESIV)
    {
        DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();
        MemoryStream ms = new MemoryStream();
        CryptoStream cs = new CryptoStream(ms, desProvider.CreateEncryptor(bytesDESKey, bytesDESIV), CryptoStreamMode.Write);
        cs.Write(bytesPlain, 0, bytesPlain.Length);
        // FlushFinalBlock pads and writes the last block, so it must come before ms.ToArray or the
        // final block would be missing from the result.
        cs.FlushFinalBlock();
        byte[] bytesCipher = ms.ToArray();
        cs.Close();
        ms.Close();
        return bytesCipher;
    }

    public static string DESDecrypt(string strCipher, string strDESKey, string strDESIV)
    {
        byte[] bytesDESKey = ASCIIEncoding.ASCII.GetBytes(strDESKey);
        byte[] bytesDESIV = ASCIIEncoding.ASCII.GetBytes(strDESIV);
        return DESDecrypt(strCipher, bytesDESKey, bytesDESIV);
    }

    public static string DESDecrypt(string strCipher, byte[] bytesDESKey, byte[] bytesDESIV)
    {
        byte[] bytesCipher = Convert.FromBase64String(strCipher);
        byte[] bytesPlain = DESDecrypt(bytesCipher, bytesDESKey, bytesDESIV);
        return System.Text.Encoding.UTF8.GetString(bytesPlain);
    }


    public static byte[] DESDecrypt(byte[] bytesCipher, byte[] bytesDESKey, byte[] bytesDESIV)
    {
        DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();
        MemoryStream ms = new MemoryStream();
        CryptoStream cs = new CryptoStream(ms, desProvider.CreateDecryptor(bytesDESKey, bytesDESIV), CryptoStreamMode.Write);
        cs.Write(bytesCipher, 0, bytesCipher.Length);
        // Flushing the decryptor checks and strips the padding, so a wrong key or IV usually
        // throws a CryptographicException here rather than returning bytes.
        cs.FlushFinalBlock();
        byte[] bytesPlain = ms.ToArray();
        cs.Close();
        ms.Close();
        return bytesPlain;
    }
}
