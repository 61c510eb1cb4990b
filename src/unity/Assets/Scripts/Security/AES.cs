/*
 * Encrypts and decrypts UTF-8 text with Rijndael in CBC mode with 256-bit blocks, zero padding and
 * one fixed IV, passing ciphertext as Base64. The public methods hand either the caller's key
 * string or the shared key to the two private workers. Decryption can also inflate the decrypted
 * bytes with Ionic zlib before decoding them.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Linq;
using UnityEngine;
using Ionic.Zlib;

public class AES
{
	/// <summary>
	/// Its UTF-8 bytes are used directly as the key, so their count must be a valid Rijndael key
	/// length: 16, 24 or 32.
	/// </summary>
	private static string m_SharedKey = "SHARED_KEY_PLACEHOLDER_32_CHARS_";  //é©å½ãªæååã®ééµï¼32æå½¢å­å¥
	/// <summary>
	/// Used as the IV for every call in both directions; it must encode to 32 bytes to match the
	/// 256-bit block size.
	/// </summary>
	private static string m_SharedIV = "SHARED_IV_PLACEHOLDER_32_CHARS__";  //IVï¼32æå½¢å­å¥

	//å¯å·åï¼BASE64åãããã¡ã
	private static string EncryptInner( string baseString, string keyHash )
	{
		RijndaelManaged aes = new RijndaelManaged();
		// Zero padding fills the last block with NUL bytes, so 5 bytes of text become one 32-byte
		// block and a 44-character Base64 string.
		aes.Padding = PaddingMode.Zeros;
		aes.Mode = CipherMode.CBC;
		aes.KeySize = 256;
		aes.BlockSize = 256;
		byte[] encrypted,plainBytes;
		byte[] key = new byte[0];
		byte[] iv = new byte[0];
		key = Encoding.UTF8.GetBytes( keyHash );
		iv = Encoding.UTF8.GetBytes( m_SharedIV );
		
		ICryptoTransform encryptor = aes.CreateEncryptor(key, iv);
		
		MemoryStream ms = new MemoryStream();
		CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);
		
		plainBytes = Encoding.UTF8.GetBytes(baseString);
		cs.Write(plainBytes, 0, plainBytes.Length);
		// Writes the padded final block; without it the last block would be missing from the
		// stream.
		cs.FlushFinalBlock();
		encrypted = ms.ToArray();
		return Convert.ToBase64String(encrypted);
	}
	
	//åå·åï¼BASE64åãããã¡ã
	private static string DecryptInner( string baseString, string keyHash, bool withGzDecompress = false )
	{
		RijndaelManaged aes = new RijndaelManaged();
		aes.Padding = PaddingMode.Zeros;
		aes.Mode = CipherMode.CBC;
		aes.KeySize = 256;
		aes.BlockSize = 256;
		byte[] key = new byte[0];
		byte[] iv = new byte[0];
		// Key and IV must match those used to encrypt; with zero padding a mismatch gives
		// meaningless text rather than an exception.
		key = Encoding.UTF8.GetBytes( keyHash );
		iv = Encoding.UTF8.GetBytes( m_SharedIV );
		
		ICryptoTransform decryptor = aes.CreateDecryptor(key, iv);
		
		byte[] fromEncrypt = new byte[Convert.FromBase64String(baseString).Length];
		byte[] src = Convert.FromBase64String(baseString);

		MemoryStream msDecrypt = new MemoryStream(src);
		CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read);
		csDecrypt.Read(fromEncrypt, 0, fromEncrypt.Length);

		//åå·åã«æåããã¨GZåååãè¡ã
		if( withGzDecompress )
		{
			fromEncrypt = GzDecompress( fromEncrypt );
		}
		string decrypted = Encoding.UTF8.GetString(fromEncrypt);
		
		// Strips the zero padding; any NUL characters that ended the original text are removed as
		// well.
		decrypted = decrypted.TrimEnd(new char[]{'\0'});
		
		return decrypted;
	}
	
	//å¯å·åï¼BASE64åãããã¡ã
	public static string Encrypt( string baseString, string keyHash )
	{
		return EncryptInner( baseString, keyHash );
	}
	
	//å¯å·åï¼å±ééµã§åãï¼BASE64åãããã¡ã
	public static string EncryptSharedKey( string baseString )
	{
		return EncryptInner( baseString, m_SharedKey );
	}
	
	//åå·åï¼BASE64åãããã¡ã
	public static string Decrypt( string baseString, string keyHash, bool withGzDecompress = false )
	{
		return DecryptInner( baseString, keyHash, withGzDecompress );
	}
	
	//åå·åï¼å±ééµã§åãï¼BASE64åãããã¡ã
	public static string DecryptSharedKey( string baseString, bool withGzDecompress = false )
	{
		return DecryptInner( baseString, m_SharedKey, withGzDecompress );
	}

	//GZãã³ãã¬ãã·ã§ã³
	public static byte[] GzDecompress( byte[] gzEncrypted )
	{
		return Ionic.Zlib.ZlibStream.UncompressBuffer( gzEncrypted );
	}
}
