/*
 * Encrypts a string with DES under a fixed key and IV and returns Base64, and Decrypt reverses
 * that; PlayerService uses Encrypt to fill each request's Hash field.
 */
using System;
using System.IO;
using System.Security.Cryptography;

public class SydatorCryptoUtil
{
 	private static byte[] KEY_64 = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
     private static byte[] IV_64 = new byte[] { 8, 7, 6, 5, 4, 3, 2, 1 };

     /// <summary>
     /// Null or empty input returns null. The writer is flushed and FlushFinalBlock called so the
     /// padded last block reaches the stream, and only ms.Length bytes are encoded because
     /// GetBuffer can return a larger backing array.
     /// </summary>
     public static string Encrypt(string value) {

        if (!String.IsNullOrEmpty(value))
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();

			MemoryStream ms = new MemoryStream();   
	        CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(KEY_64, IV_64),    
	            CryptoStreamMode.Write);    
	        StreamWriter sw = new StreamWriter(cs);    
	        sw.Write(value);    
	        sw.Flush();    
	        cs.FlushFinalBlock();    
	        ms.Flush();    
	        //base64 encode used to convert binary to ascii.    
	        return Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);    
        }
        return null;
    }   
  
    /// <summary>
    /// Expects Base64 of output made with the same key and IV; invalid Base64 makes
    /// FromBase64String throw FormatException, and null or empty input returns null.
    /// </summary>
    public static string Decrypt(string value)
    {
        if (!String.IsNullOrEmpty(value))
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();

            byte[] buffer = Convert.FromBase64String(value);

            MemoryStream ms = new MemoryStream(buffer);
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(KEY_64, IV_64), CryptoStreamMode.Read);
            StreamReader sr = new StreamReader(cs);
            return sr.ReadToEnd();
        }
        return null;
    }
  
}
