/*
 * Computes lowercase hex MD5 digests of text, and turns text into base64 ciphertext and back by
 * running its UTF-8 bytes through an RC4 object built from the fixed Key.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Fenrovo.CompactFramework.Security
{
	public static class CryptEngine
	{
		private const string Key = @"YOUR_ENCRYPTION_KEY";

		public static string GetMD5Hash(string input)
		{
			Guard.ArgumentNull(input, "input");
			byte[] hashBytes = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(input));
			StringBuilder hashString = new StringBuilder(36);
			// Each byte becomes two hex digits, so the 16-byte digest gives a 32-character string.
			foreach (var hashByte in hashBytes) hashString.AppendFormat("{0:x2}", hashByte);
			return hashString.ToString();
		}

		public static string EncryptText(string plainText)
		{
			RC4 rc4Core = new RC4(Key);
			byte[] encrypted = Encoding.UTF8.GetBytes(plainText);
			return Convert.ToBase64String(rc4Core.rc4(encrypted));
		}

		public static string DecryptText(string cypherText)
		{
			RC4 rc4Core = new RC4(Key);
			// Decryption reverses EncryptText step by step: base64 decode, then the same rc4 call
			// on a new instance with the same Key, then UTF-8 decode.
			byte[] decrypted = rc4Core.rc4(Convert.FromBase64String(cypherText));
			return Encoding.UTF8.GetString(decrypted);
		}
	}
}
