/*
 * Reverses the Encryptor in this namespace: Base64 text back to ASCII, Base64 ciphertext back to a
 * UTF-16 string, and an encrypted file back to a plain file. Both decrypt paths rebuild the key
 * and IV from the password exactly as the encryptor does. They salt with the decimal digits of the
 * password's length, then take 32 key bytes followed by 16 IV bytes from one PasswordDeriveBytes
 * object. Any change on either side must be mirrored on the other.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace WelsaNo.Encryption
{
	public class Decryptor
	{
        private static Decryptor decryptor;

        private Decryptor()
        {
        }

        public static Decryptor Get()
        {
            if( decryptor == null )
                decryptor = new Decryptor();
            return decryptor;
        }
		 
        /// <summary>
        /// Decodes Base64 and reads the bytes as ASCII, mirroring Encryptor.Base64. Invalid Base64
        /// throws FormatException to the caller.
        /// </summary>
        public string Base64( string encodedData )
        {
            byte[] decodeByte = Convert.FromBase64String( encodedData );
            return System.Text.Encoding.ASCII.GetString( decodeByte );
        }

		/// <summary>
		/// Example of the salt: a 12-character password gives the ASCII bytes of "12". The 32 bytes
		/// and then the 16 bytes come from consecutive calls on the same derivation object, so
		/// swapping the two calls would give a different key and IV. Default Rijndael settings are
		/// a 128-bit block in CBC mode with PKCS7 padding, which is why a 16-byte IV fits. The
		/// buffer is sized to the ciphertext because padded ciphertext is never shorter than its
		/// plaintext.
		/// </summary>
		public string Decrypt( string encryptedText, string key )
		{
            // defines the cipher that is to be used.
			RijndaelManaged objRijndael = new RijndaelManaged();

            // convert the encrypted text from base64 to a byte array.
			byte[] cipherText = Convert.FromBase64String( encryptedText );

            // convert the key to a byte array, then calculate salt value.
            // note that the length of the key is used as the salt key, note you will need this key to decrypt data.
            byte[] saltValueBytes = Encoding.ASCII.GetBytes( key.Length.ToString() );

            // using the original key, combined with the salt value, derive a 32 byte key.
		    PasswordDeriveBytes secretKey = new PasswordDeriveBytes( key, saltValueBytes );

            // define a decryptor for the process.
            ICryptoTransform decryptor = objRijndael.CreateDecryptor( secretKey.GetBytes( 32 ), secretKey.GetBytes( 16 ) );

            // define a memory stream to the text.
			MemoryStream memStreamCipherText = new MemoryStream( cipherText );

            // define a crpyto stream for the decryption process.
            CryptoStream decStream = new CryptoStream( memStreamCipherText, decryptor, CryptoStreamMode.Read );

            // setup a byte array for the Read method, as this works on a stream of bytes.
            byte[] originalText = new byte[cipherText.Length];

            // using the stream reader (decStream) populate the byte array with the decrypted text.  Count hold the
            // number of characters extracted.
            int stringLength = decStream.Read( originalText, 0, originalText.Length );

            // flush and close the memory stream to release resources.
            memStreamCipherText.Close();
            // A wrong password or damaged data normally fails the padding check during the read
            // and throws CryptographicException. Nothing in this method catches it.
            decStream.Close();

            // Only the bytes actually read are decoded. They are decoded as UTF-16 because Encrypt
            // turned the text into bytes with Encoding.Unicode.
            return Encoding.Unicode.GetString( originalText, 0, stringLength );
		}
		
		/// <summary>
		/// Streams the source file one byte at a time into a decrypting CryptoStream in write mode,
		/// so plaintext reaches the destination as each block completes. The destination is created
		/// or overwritten before the key is derived.
		/// </summary>
		public void DecryptFile( string encryptedFileLocation, string plainFileDestination, string key )
		{
            // defines the cipher that is to be used.
			RijndaelManaged objRijndael = new RijndaelManaged();
			
			// create a stream to the encrypted file.
			FileStream encryptedFile = new FileStream( encryptedFileLocation, FileMode.Open, FileAccess.Read );
			// create a stream to the unencrypted file.
			FileStream plainFile = new FileStream( plainFileDestination, FileMode.Create, FileAccess.Write );

            // convert the key to a byte array, then calculate salt value.
            // note that the length of the key is used as the salt key, note you will need this key to decrypt data.
            byte[] saltValueBytes = Encoding.ASCII.GetBytes( key.Length.ToString() );

            // using the original key, combined with the salt value, derive a 32 byte key.
            PasswordDeriveBytes secretKey = new PasswordDeriveBytes( key, saltValueBytes);

            // define a decryptor for the process.
            ICryptoTransform encryptor = objRijndael.CreateDecryptor( secretKey.GetBytes(32), secretKey.GetBytes(16) );

			// setup a crypto stream for the decryption.
			CryptoStream decStream = new CryptoStream( plainFile, encryptor, CryptoStreamMode.Write );
			int data;

			// decrypt one character at a time from the encrypted file and write to the unencrypted file.
			while( ( data = encryptedFile.ReadByte() ) != -1 ) 
			{
                decStream.WriteByte( (byte) data );
			}

            // flush and close the streams to release resources.
			decStream.Close();
			// Closing the crypto stream first writes the final unpadded block and closes the
			// destination file it wraps, so the later Close on the destination finds it already
			// closed.
			encryptedFile.Close();
            plainFile.Close();
		}
	}
}
