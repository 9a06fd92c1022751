/*
 * Produces what Decryptor consumes: ASCII text as Base64, strings encrypted under a
 * password-derived key and returned as Base64, and whole files. The password path salts with the
 * digits of the password length and takes 32 key bytes, then 16 IV bytes, from one
 * PasswordDeriveBytes object. The same password therefore always yields the same key and IV, and
 * the same plaintext always yields the same ciphertext. A separate method encrypts with a fixed
 * key and IV, a 256-bit block and CFB mode, and only prints the result.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace WelsaNo.Encryption
{
    public class Encryptor
    {
        private static Encryptor encryptor;

        private Encryptor()
        {
        }

        public static Encryptor Get()
        {
            if( encryptor == null )
                encryptor = new Encryptor();
            return encryptor;
        }

        /// <summary>
        /// Characters outside ASCII become '?' here, so Decryptor.Base64 gives back '?' and not the
        /// original characters.
        /// </summary>
        public string Base64( string plainText )
        {
            byte[] encodeByte = Encoding.ASCII.GetBytes( plainText );
            return Convert.ToBase64String( encodeByte );
        }

        /// <summary>
        /// Text becomes UTF-16 bytes so that Decryptor.Decrypt can decode it with the same
        /// encoding. Example: "ab" becomes 4 bytes. With the default 16-byte block and PKCS7
        /// padding, that is one 16-byte block, which Base64 renders as 24 characters.
        /// </summary>
        public string Encrypt( string plainText, string key )
        {
            // define the cipher to be used.
            RijndaelManaged objRijndael = new RijndaelManaged();

            // first convert to a byte stream so the correct chars are encrypted.
            byte[] plainTextBytes = Encoding.Unicode.GetBytes(plainText);

            // convert the key to a byte array, then calculate salt value.  Note that the key length is used
            // as the salt, this will be needed when the data is decrypted.
            byte[] saltValueBytes = Encoding.ASCII.GetBytes( key.Length.ToString() );

            // using the original key, combined with the salt value, derive a 32 byte key.
		    PasswordDeriveBytes secretKey = new PasswordDeriveBytes( key, saltValueBytes );

            // define an encryptor for the process.
            ICryptoTransform encryptor = objRijndael.CreateEncryptor( secretKey.GetBytes( 32 ), secretKey.GetBytes( 16 ) );

            // the encrypted text is flushed to a memory stream.
            MemoryStream memoryStream = new MemoryStream();

            // use a crypto stream to write each byte of the text to memory.
			CryptoStream encStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write );

            // write the unencrypted text to memory.
			encStream.Write( plainTextBytes, 0, plainTextBytes.Length );
			// FlushFinalBlock must run before the memory stream is read. Without it, ToArray would
			// lack the padded last block and decryption would fail.
			encStream.FlushFinalBlock();

            // convert the text to an array of bytes to be populated with the encrypted data.
			byte[] cipherTextBytes = memoryStream.ToArray();

            // flush the memory streams to release resources.
			memoryStream.Close();
			// ToArray has already copied the ciphertext out, so the stream cleanup here does not
			// affect the returned value.
			encStream.Close();
			memoryStream.Dispose();
			encStream.Dispose();

            // return the text in base64 format.
			return Convert.ToBase64String( cipherTextBytes ); 
        }

        /// <summary>
        /// Encrypts the ASCII bytes of the text with a key and an IV that both come from the same
        /// fixed 32-character string. It writes the IV, the input and the Base64 ciphertext to the
        /// console and returns nothing.
        /// </summary>
        public void PHPEncrypt( string plainText, string keyx )
        {
            byte[] iv = RandomIV( "11112222333344445555666677778888" );

            byte[] key = Encoding.ASCII.GetBytes( "11112222333344445555666677778888" );

            Console.WriteLine("IV: " + Encoding.ASCII.GetString( iv ) );
            Console.WriteLine("Input: " + plainText );
                     
            // define the cipher to be used.
            RijndaelManaged objRijndael = new RijndaelManaged();
            // A 256-bit block needs a 32-byte IV, which the 32-character ASCII string supplies.
            // The block size is set before the IV because the IV setter checks its length against
            // the current block size.
            objRijndael.BlockSize = 256;
            objRijndael.IV = iv;
            objRijndael.Key = key;
            // Mode, key, IV and block size must all be set before CreateEncryptor, which takes the
            // values current at that moment.
            objRijndael.Mode = CipherMode.CFB;

            // define an encryptor for the process.
            ICryptoTransform encryptor = objRijndael.CreateEncryptor();

            // the encrypted text is flushed to a memory stream.
            MemoryStream memoryStream = new MemoryStream();

            // use a crypto stream to write each byte of the text to memory.
            CryptoStream encStream = new CryptoStream( memoryStream, encryptor, CryptoStreamMode.Write );

            // write the unencrypted text to memory.
            Byte[] toEncrypt = Encoding.ASCII.GetBytes( plainText );
            encStream.Write( toEncrypt, 0, toEncrypt.Length );
            encStream.FlushFinalBlock();

            // convert the text to an array of bytes to be populated with the encrypted data.
            byte[] cipherTextBytes = memoryStream.ToArray();

            // flush the memory streams to release resources.
            memoryStream.Close();
            encStream.Close();
            memoryStream.Dispose();
            encStream.Dispose();

            // return the text in base64 format.            
            string result = Convert.ToBase64String( cipherTextBytes );

            Console.WriteLine( result );
        }

        /// <summary>
        /// Returns the ASCII bytes of the given string unchanged and prints how many there are; for
        /// the 32-character string above, that is 32.
        /// </summary>
        private byte[] RandomIV( string key )
		{
            byte[] tmp = Encoding.ASCII.GetBytes(key);

            Console.WriteLine(tmp.Length);

            return tmp;
		}

        /// <summary>
        /// Applies the same key derivation as Encrypt to a file. Every byte of the source passes
        /// through the crypto stream into the destination, which is created or overwritten before
        /// anything is read.
        /// </summary>
        public void EncryptFile( string plainFileLocation, string encryptedFileDestination, string key )
        {
            // defines the cipher that is to be used.
            RijndaelManaged objRijndael = new RijndaelManaged();

            // create a stream to the unencrypted file.
            FileStream plainFile = new FileStream( plainFileLocation, FileMode.Open, FileAccess.Read );

            // create a stream to the encrypted file.
            FileStream encryptedFile = new FileStream( encryptedFileDestination, FileMode.Create, FileAccess.Write );

            // convert the key to a byte array, then calculate salt value.
            // note that the length of the key is used as the salt key, note you will need this key to decrypt data.
            byte[] saltValueBytes = Encoding.ASCII.GetBytes( key.Length.ToString() );

            // using the original key, combined with the salt value, derive a 32 byte key.
            PasswordDeriveBytes secretKey = new PasswordDeriveBytes( key, saltValueBytes );

            // define an encryptor for the process.
            ICryptoTransform encryptor = objRijndael.CreateEncryptor( secretKey.GetBytes( 32 ), secretKey.GetBytes( 16 ) );

            // setup a crypto stream for the encryption.
            CryptoStream encStream = new CryptoStream( encryptedFile, encryptor, CryptoStreamMode.Write );
            int data;

            // encrypt one character at a time from the unencrypted file and write to the encrypted file.
            while( ( data = plainFile.ReadByte() ) != -1 )
            {
                encStream.WriteByte( ( byte ) data );
            }

            // flush and close the streams to release resources.
            encStream.Close();
            // encStream.Close above writes the padded final block and closes the destination it
            // wraps, so the destination must not be closed before it.
            plainFile.Close();
            encryptedFile.Close();
        }
    }
}
