using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Syritia.Internal.UserManagement
{
	/// <summary>
	/// This class is used to do encryption and decryption of passwords.
	/// </summary>
	public sealed class Encryption
	{
		static SymmetricAlgorithm mCSP;
		static ICryptoTransform ce;
		static ICryptoTransform cd;
		static MemoryStream ms;
		static CryptoStream cs;
		static byte[] byt;
		/// <summary>
		/// When off, Encrypt and Decrypt return their input unchanged, so a value stored while off
		/// cannot be read back after switching on, and the reverse.
		/// </summary>
		static bool on = true;
		
		/// <summary>
		/// Returns/sets whether encryption/decryption is currently on or off.
		/// </summary>
		public static bool Enabled
		{
			get
			{
				return on;
			}
			set
			{
				on = value;
			}
		}

		private Encryption()
		{
		}

		/// <summary>
		/// DES accepts only an 8-byte key and IV; ASCII gives one byte per character, so any
		/// replacement string must be exactly 8 characters.
		/// </summary>
		static Encryption()
		{
			//New instance of the DES Crypto Service 
			mCSP = new DESCryptoServiceProvider();

			//Setting the Key & IV for the Symmetric Encryption/Decryption
			mCSP.Key = System.Text.Encoding.ASCII.GetBytes("CHANGEME");
			mCSP.IV = System.Text.Encoding.ASCII.GetBytes("CHANGEME");

			//Setting the Encryptor & Decryptor
			ce = mCSP.CreateEncryptor(mCSP.Key, mCSP.IV);
			cd = mCSP.CreateDecryptor(mCSP.Key, mCSP.IV);
		}

		/// <summary>
		/// Returns the encryption for the given password.
		/// </summary>
		/// <param name="password">The plaintext password.</param>
		/// <returns>The encryption for the given password.</returns>
		public static string Encrypt(string password)
		{
			if ( !on )
			{
				return password;
			}

			//Converting the Normal text to CipherText; a new transform for each text, as Mono's transforms
			//keep the chaining state of the previous text
			byt = System.Text.Encoding.UTF8.GetBytes(password);
			ms = new MemoryStream();
			cs = new CryptoStream(ms, mCSP.CreateEncryptor(mCSP.Key, mCSP.IV), CryptoStreamMode.Write);

			cs.Write(byt, 0, byt.Length);
			cs.FlushFinalBlock();
			cs.Close();

			// With the default PKCS7 padding the output is whole 8-byte blocks: a 5-byte password
			// gives 8 bytes (12 Base64 characters), an 8-byte one gives 16 bytes (24 characters).
			return Convert.ToBase64String(ms.ToArray());
		}

		/// <summary>
		/// Returns the plaintext password for the given encryption.
		/// </summary>
		/// <param name="password">The encryption.</param>
		/// <returns>The pöaintext password.</returns>
		public static string Decrypt(string password)
		{
			// Input must be Base64 text from Encrypt with the same key and IV; other input throws
			// on decoding or at the final padding block.
			if ( !on )
			{
				return password;
			}

			//Converting the CipherText to Normal Text
			byt = Convert.FromBase64String(password);
			ms = new MemoryStream(byt);
			cs = new CryptoStream(ms, mCSP.CreateDecryptor(mCSP.Key, mCSP.IV), CryptoStreamMode.Read);

			// StreamReader decodes as UTF-8 by default, matching the encoding Encrypt used.
			StreamReader sr = new StreamReader(cs);

			string res = sr.ReadToEnd();
			cs.Close();
			return res;
		}
	}
}
