/*
 * Encrypts and decrypts with Rijndael in CBC mode, keyed from a pass phrase, and layers this over
 * local file storage. The byte overloads do the work, and the string overloads wrap them in UTF-8
 * and Base64. FileSchemeEncrypted passes its byte and text reads and writes through these methods.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace Consortium.Client.Droid
{
	public static class CipherUtility
	{
		static readonly byte[] m_initVector = new byte[ ] { 0x01, 0x12, 0x08, 0x44, 0x77, 0x61, 0x20, 0xa4, 0xff, 0xee, 0xc3, 0x1f, 0x3b, 0x00, 0x10, 0x66, 0x02, 0x51, 0xa0, 0xb0, 0x77, 0x61, 0x23, 0x70, 0x23, 0x83, 0x7d, 0x1f, 0xd1, 0x0c, 0x11, 0xd2 };
		const int keysize = 256;

		//encrypt
		public static string Encrypt( string plainText, string passPhrase )
		{
			var plainBytes = Encoding.UTF8.GetBytes( plainText );
			var buffer = Encrypt( plainBytes, passPhrase );

			return System.Convert.ToBase64String( buffer );
		}

		//Decrypt
		public static string Decrypt( string cipherText, string passPhrase )
		{
			var cipherBytes = System.Convert.FromBase64String( cipherText );
			var buffer = Decrypt( cipherBytes, passPhrase );

			return Encoding.UTF8.GetString( buffer );
		}

		public static byte[] Encrypt( byte[] bytes, string passPhrase )
		{
			// No salt is given, so one pass phrase always derives the same 32-byte key, which lets
			// Decrypt rebuild the key that Encrypt used.
			var password = new PasswordDeriveBytes( passPhrase, null );
			var keyBytes = password.GetBytes( keysize / 8 );

			var symmetricKey = new RijndaelManaged( )
			{
				Mode = CipherMode.CBC
			};

			var encryptor = symmetricKey.CreateEncryptor( keyBytes, m_initVector );
			var memoryStream = new MemoryStream( );
			var cryptoStream = new CryptoStream( memoryStream, encryptor, CryptoStreamMode.Write );


			cryptoStream.Write( bytes, 0, bytes.Length );
			// Writes the last, padded block; with the default PKCS7 padding and 16-byte blocks, 20
			// input bytes come out as 32.
			cryptoStream.FlushFinalBlock( );

			byte[] buffer = memoryStream.ToArray( );

			memoryStream.Close( );
			cryptoStream.Close( );

			return buffer;
		}

		public static byte[] Decrypt( byte[] bytes, string passPhrase )
		{
			var password = new PasswordDeriveBytes( passPhrase, null );
			var keyBytes = password.GetBytes( keysize / 8 );

			var symmetricKey = new RijndaelManaged( )
			{
				Mode = CipherMode.CBC
			};

			var decryptor = symmetricKey.CreateDecryptor( keyBytes, m_initVector );
			var memoryStream = new MemoryStream( bytes );
			var cryptoStream = new CryptoStream( memoryStream, decryptor, CryptoStreamMode.Read );
			// Plain text is shorter than its ciphertext, so this length bounds the output;
			// Array.Resize later trims it, for example from 32 cipher bytes to 20.
			var buffer = new byte[ bytes.Length ];
			var total = 0;
			int read;

			while( ( read = cryptoStream.Read( buffer, total, buffer.Length - total ) ) > 0 )
			{
				total += read;
			}

			memoryStream.Close( );
			cryptoStream.Close( );

			Array.Resize( ref buffer, total );

			return buffer;
		}
	}

	public class FileSchemeEncrypted : FileSchemeLocal
	{
		private readonly string m_pass;

		public FileSchemeEncrypted( string root, string passPhrase )
			: base( root )
		{
			m_pass = passPhrase;
		}

		public override byte[] ReadBytes( string path )
		{
			var buffer = base.ReadBytes( path );

			if( buffer != null )
			{
				return CipherUtility.Decrypt( buffer, m_pass );
			}

			return null;
		}

		public override string ReadText( string path )
		{
			var buffer = base.ReadText( path );

			if( buffer != null )
			{
				return CipherUtility.Decrypt( buffer, m_pass );
			}

			return null;
		}

		public override void WriteBytes( string path, byte[] bytes )
		{
			// Stores raw ciphertext, whereas WriteText stores Base64 text, so a file must be read
			// back by the method that matches how it was written.
			var buffer = CipherUtility.Encrypt( bytes, m_pass );
			base.WriteBytes( path, buffer );
		}

		public override void WriteText( string path, string text )
		{
			var buffer = CipherUtility.Encrypt( text, m_pass );
			base.WriteText( path, buffer );
		}

		/// <summary>
		/// Each file is a single ciphertext ending in a padded block, so appended text or raw
		/// stream access would not give data that Decrypt can read.
		/// </summary>
		public override void AppendText( string path, string text )
		{
			throw new NotSupportedException( "Append to encryped file not supported" );
		}

		public override Stream Open( string path )
		{
			throw new NotSupportedException( "Stream access to encryped files not supported" );
		}
	}
}
