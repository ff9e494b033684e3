/*
 * Symmetric string encryption helpers. Encrypt turns UTF-8 text into Base64 DES ciphertext, and
 * Decrypt reverses it. The same ASCII key string serves as both the DES key and the IV, so a value
 * only round-trips when both calls get the same key.
 */
using UnityEngine;
using System.IO;
using LitJson;
using System.Text;
using System;
using System.Security.Cryptography;

public static class Common {
    public static string Encrypt(string pToEncrypt, string sKey)
    {
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        byte[] inputByteArray = Encoding.UTF8.GetBytes(pToEncrypt);
        //建立加密對象的密鑰和偏移量，此值重要，不能修改
        des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
        // DES needs an 8-byte key and IV, so sKey must be exactly 8 ASCII characters; other
        // lengths make these assignments throw.
        des.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
        MemoryStream ms = new MemoryStream();

        CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
        cs.Write(inputByteArray, 0, inputByteArray.Length);//開始加密
        // FlushFinalBlock writes the padded last block. With the default PKCS7 padding, a 5-byte
        // input becomes 8 bytes of ciphertext, which is 12 Base64 characters.
        cs.FlushFinalBlock();

        byte[] b = ms.ToArray();
        return Convert.ToBase64String(b, 0, b.Length);
    }

    public static string Decrypt(string pToDecrypt, string sKey)
    {
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        byte[] inputByteArray = Convert.FromBase64String(pToDecrypt);
        //建立加密物件的密鑰和偏移量
        des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
        des.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
        MemoryStream ms = new MemoryStream();
        CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
        cs.Write(inputByteArray, 0, inputByteArray.Length);
        cs.FlushFinalBlock();
        return System.Text.Encoding.UTF8.GetString(ms.ToArray());
    }
}
