/*
 * Talks to a remote server over plain HTTP to read its version, check that it is genuine, fetch
 * import results and check a second validation endpoint. Every call follows the same path. It
 * builds a token as the MD5 hex of fixed text around parts of today's local date, POSTs it as the
 * form field "validation", optionally sets a proxy, and reads the body when the status is OK.
 * Because the token depends on the clock, client and server must agree on those date parts. Two of
 * the checks also compare the reply against a second date-based digest.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Collections.Generic;
using WelsaNo;
using WelsaNo.Encryption;

namespace WelsaNo
{
    public class FrogServer
    {
        private static FrogServer frogserver;

        private FrogServer()
        {
        }

        public static FrogServer Get()
        {
            if( frogserver == null )
                frogserver = new FrogServer();
            return frogserver;
        }

        /// <summary>
        /// The single-argument overloads in this class pass false, so no proxy is set and the
        /// request uses the default proxy settings.
        /// </summary>
        public string FrogVersion( string frogServer )
        {
            return FrogVersion( frogServer, false );
        }

        /// <summary>
        /// Returns the response body as the version text. Any exception is printed and an empty
        /// string is returned, so empty means either failure or an empty reply. This includes an
        /// unreachable host, or an error status that GetResponse raises as a WebException.
        /// </summary>
        public string FrogVersion( string frogServer, bool bypasProxy )
        {
            string frogVersion = string.Empty;

            try
            {
                ASCIIEncoding encoding = new ASCIIEncoding();
                // This token mixes in only the current year, so it stays the same all year; the
                // server must build the same string from its own clock.
                string validation = "validation=" + WelsaNo.Encryption.MD5.Get().Encrypt( "VERSION_SECRET_PREFIX" + DateTime.Now.Year + "VERSION_SECRET_SUFFIX" );
                byte[] postBytes = encoding.GetBytes( validation );
                frogServer = "http://" + frogServer;

                // The bypass list holds the server address and is given to the proxy, with
                // bypassOnLocal set to true, as addresses that should not go through it.
                string[] bypassList = { frogServer };

                HttpWebRequest request = ( HttpWebRequest ) WebRequest.Create( frogServer + "/version_check.phtml" );
                // This static setting applies to every later HTTP request in the process. Turning
                // it off sends the POST body without first waiting for a 100 Continue reply.
                System.Net.ServicePointManager.Expect100Continue = false;

                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // ContentLength must equal the number of bytes written to the request stream,
                // which is why the token is encoded before the request is built.
                request.ContentLength = postBytes.Length;

                if( bypasProxy )
                    request.Proxy = new WebProxy( "http://proxy.example:3128", true, bypassList );

                // Send post data via a request stream.
                Stream requestStream = request.GetRequestStream();
                requestStream.Write( postBytes, 0, postBytes.Length );
                requestStream.Close();

                HttpWebResponse response = ( HttpWebResponse ) request.GetResponse();

                string content = string.Empty;

                Console.WriteLine( "Server Response: " +  response.GetResponseStream() );
                Console.WriteLine( "Server Status: " + response.StatusCode );
                Console.WriteLine( "Server Description: " +  response.StatusDescription );

                // Only a 200 reply is read; any other status that does not throw leaves the
                // version empty.
                if( response.StatusCode == HttpStatusCode.OK )
                {
                    Stream responseStream = response.GetResponseStream();
                    StreamReader srStreamReader = new StreamReader( responseStream );
                    content = srStreamReader.ReadToEnd();

                    frogVersion = content;

                    Console.WriteLine( "Version: " + frogVersion );
                }

                response.Close();
            }
            catch( Exception ex )
            {
                Console.WriteLine( ex.Message );
            }

            return frogVersion;
        }

        public bool ValidateServer( string frogServer )
        {
            return ValidateServer( frogServer, false );
        }

        /// <summary>
        /// Returns true only when the reply body exactly matches the MD5 hex of a second fixed
        /// string built around today's month and day. Unlike FrogVersion, there is no try block, so
        /// network failures and error statuses reach the caller as exceptions rather than as false.
        /// </summary>
        public bool ValidateServer( string frogServer, bool bypasProxy )
        {
            bool result = false;

            ASCIIEncoding encoding = new ASCIIEncoding();
            // The day and year are joined as decimal text with no separator, so this token changes
            // every day.
            string validation = "validation=" + WelsaNo.Encryption.MD5.Get().Encrypt( "SERVER_REQUEST_SECRET_PREFIX" + DateTime.Now.Day + DateTime.Now.Year + "SERVER_REQUEST_SECRET_SUFFIX" );
            byte[] postBytes = encoding.GetBytes( validation );
            frogServer = "http://" + frogServer;

            string[] bypassList = { frogServer };

            HttpWebRequest request = ( HttpWebRequest ) WebRequest.Create( frogServer + "/server_check.phtml" );
            System.Net.ServicePointManager.Expect100Continue = false;

            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = postBytes.Length;

            if( bypasProxy )
                request.Proxy = new WebProxy("http://proxy.example:3128", true, bypassList);

            // Send post data via a request stream.
            Stream requestStream = request.GetRequestStream();
            requestStream.Write( postBytes, 0, postBytes.Length );
            requestStream.Close();

            HttpWebResponse response = ( HttpWebResponse ) request.GetResponse();

            // A response stream is returned from the Frog Servers.
            string content = string.Empty;

            // Check if the response from the server is ok and everyone is happy!
            if( response.StatusCode == HttpStatusCode.OK )
            {
                Stream responseStream = response.GetResponseStream();
                StreamReader srStreamReader = new StreamReader( responseStream );
                content = srStreamReader.ReadToEnd();

                // The expected reply is computed from the clock after the body has been read,
                // using the month and then the day.
                string responseAccepted = WelsaNo.Encryption.MD5.Get().Encrypt( "SERVER_RESPONSE_SECRET_PREFIX" + DateTime.Now.Month + DateTime.Now.Day + "SERVER_RESPONSE_SECRET_SUFFIX" );

                // The 32-character digest is compared exactly, so any extra whitespace or a
                // trailing newline in the body makes this false.
                if( responseAccepted == content )
                    result = true;
            }

            return result;
        }

        public List<Import> GetImportList( string frogServer )
        {
            return GetImportList( frogServer, false );
        }

        /// <summary>
        /// Returns one Import for each ';'-separated piece of the body. Failures are printed and
        /// caught, and the list built so far is returned, which is usually empty.
        /// </summary>
        public List<Import> GetImportList( string frogServer, bool bypasProxy )
        {
            List<Import> importList = new List<Import>();

            try
            {
                ASCIIEncoding encoding = new ASCIIEncoding();
                // This token uses the day, the month and the day again, in that order, inside its
                // fixed text.
                string validation = "validation=" + WelsaNo.Encryption.MD5.Get().Encrypt( "IMPORTS_SECRET_PREFIX" + DateTime.Now.Day + DateTime.Now.Month + DateTime.Now.Day + "IMPORTS_SECRET_SUFFIX" );
                byte[] postBytes = encoding.GetBytes( validation );
                frogServer = "http://" + frogServer;

                HttpWebRequest request = ( HttpWebRequest ) WebRequest.Create( frogServer + "/imports_check.phtml" );

                // use a proxy if required
                if( bypasProxy )
                {
                    // Here the bypass list is built only when a proxy is actually set.
                    string[] bypassList = { frogServer };
                    request.Proxy = new WebProxy( "http://proxy.example:3128", true, bypassList );
                }
                
                System.Net.ServicePointManager.Expect100Continue = false;

                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = postBytes.Length;

                // Send post data via a request stream.
                Stream requestStream = request.GetRequestStream();
                requestStream.Write( postBytes, 0, postBytes.Length );
                requestStream.Close();

                HttpWebResponse response = ( HttpWebResponse ) request.GetResponse();

                // A response stream is returned from the Frog Servers.
                string content = string.Empty;

                // Check if the response from the server is ok and everyone is happy!
                if( response.StatusCode == HttpStatusCode.OK )
                {
                    Stream responseStream = response.GetResponseStream();
                    StreamReader srStreamReader = new StreamReader( responseStream );
                    content = srStreamReader.ReadToEnd();

                    // Split keeps empty pieces. An empty body yields one empty entry and a
                    // trailing ';' adds one more, and each of these becomes an Import with
                    // ExtractId 0 and IsSuccess false. Example: "7#true;8#false" gives two
                    // imports.
                    string[] imports = content.Split( ';' ); //';' is the delimiter

                    foreach( string import in imports )
                    {
                        Console.WriteLine( import );

                        importList.Add( new Import( import ) );
                    }
                }

                response.Close();
            }
            catch( Exception ex )
            {
                Console.WriteLine( ex.Message );
            }

            return importList;
        }

        public bool ValidateParentalEngagement( string frogServer )
        {
            return ValidateParentalEngagement( frogServer, false );
        }

        /// <summary>
        /// Has the same shape as ValidateServer but posts to a different endpoint. It returns true
        /// only on an exact digest match, and it does not catch exceptions.
        /// </summary>
        public bool ValidateParentalEngagement( string frogServer, bool bypasProxy )
        {
            bool result = false;

            ASCIIEncoding encoding = new ASCIIEncoding();
            // The request token uses the month and then the day, while the expected reply below
            // uses the day and then the month, so the two digests differ even on the same day.
            string validation = "validation=" + WelsaNo.Encryption.MD5.Get().Encrypt( "PARENTAL_REQUEST_SECRET_PREFIX" + DateTime.Now.Month + DateTime.Now.Day + "PARENTAL_REQUEST_SECRET_SUFFIX" );
            byte[] postBytes = encoding.GetBytes( validation );
            frogServer = "http://" + frogServer;

            HttpWebRequest request = ( HttpWebRequest ) WebRequest.Create( frogServer + "/validation_check.phtml" );

            // use a proxy if required
            if( bypasProxy )
            {
                string[] bypassList = { frogServer };
                request.Proxy = new WebProxy( "http://proxy.example:3128", true, bypassList );
            }
                
            System.Net.ServicePointManager.Expect100Continue = false;

            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = postBytes.Length;

            // Send post data via a request stream.
            Stream requestStream = request.GetRequestStream();
            requestStream.Write( postBytes, 0, postBytes.Length );
            requestStream.Close();

            HttpWebResponse response = ( HttpWebResponse ) request.GetResponse();

            // A response stream is returned from the Frog Servers.
            string content = string.Empty;

            // Check if the response from the server is ok and everyone is happy!
            if( response.StatusCode == HttpStatusCode.OK )
            {
                Stream responseStream = response.GetResponseStream();
                StreamReader srStreamReader = new StreamReader( responseStream );
                content = srStreamReader.ReadToEnd();

                string responseAccepted = WelsaNo.Encryption.MD5.Get().Encrypt( "PARENTAL_RESPONSE_SECRET_PREFIX" + DateTime.Now.Day + DateTime.Now.Month + "PARENTAL_RESPONSE_SECRET_SUFFIX" );

                if( responseAccepted == content )
                    result = true;
            }

            return result;
        }
    }
}
