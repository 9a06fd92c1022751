/*
 * Turns a string into its MD5 digest as 32 lowercase hexadecimal characters, through one shared
 * instance. FrogServer uses these digests as request and response tokens. This class has the same
 * name as the framework's MD5 type, which is why the framework type is written with its full
 * namespace.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace WelsaNo.Encryption
{
    public class MD5
    {
        private static MD5 md5;

        private MD5()
        {
        }

        public static MD5 Get()
        {
            if( md5 == null )
                md5 = new MD5();
            return md5;
        }

        /// <summary>
        /// Hashes the ASCII bytes of the input, so characters outside ASCII hash as '?'. Each of
        /// the 16 digest bytes is formatted with {0:x2}; for example, 10 becomes "0a". A null input
        /// throws inside the try and comes back as an empty string.
        /// </summary>
        public string Encrypt( string pValue )
        {
            try
            {
                ASCIIEncoding objEncoding;	// Encoder
                byte[] arrCData, arrHashedData;	// Arrays
                System.Security.Cryptography.MD5 objMD5;	// The ClyptoMD5 Object

                // Initialise the encoder
                objEncoding = new ASCIIEncoding();

                // Turn the input into an array using the encoding
                arrCData = objEncoding.GetBytes( pValue );

                // Initialise the CryptoMD5 object
                objMD5 = new MD5CryptoServiceProvider();

                // The hash string
                string strHashData = "";

                // Work out the hash
                arrHashedData = objMD5.ComputeHash(arrCData);

                // Loop each byte
                foreach( byte b in arrHashedData)
                {
                    // Make the byte a string and concaternate
                    strHashData += string.Format("{0:x2}", b);
                }

                // Return the String
                return strHashData;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
