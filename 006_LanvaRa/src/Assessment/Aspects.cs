/*
 * Fetches from a remote server the aspect IDs that belong to the current school. A POST goes to
 * aspect_summary.phtml carrying a validation value derived from today's month and day. A 200 reply
 * that begins with "aspects " is split on spaces. Only tokens prefixed by the school reference
 * whose remainder parses to a non-zero number are kept. The one-argument overload keeps the
 * request's default proxy, while the two-argument form can set an explicit proxy that bypasses the
 * target host.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;

using SIMS.Entities;

namespace LanvaRa.Assessment
{
    public class Aspects
    {
        /// <summary>
        /// Construct object
        /// </summary>
        public Aspects()
        {

        }

        public void Test()
        {
        }
        public static List<string> GetViewableAspects(string frogServer)
        {
            // Delegates with bypasProxy false, so the request keeps its default proxy settings.
            return Aspects.GetViewableAspects(frogServer, false);
        }
        public static List<string> GetViewableAspects(string frogServer, bool bypasProxy)
        {
            Console.WriteLine("Getting Viewable Aspects");
            List<string> aspects = new List<string>();

            try
            {
                ASCIIEncoding encoding = new ASCIIEncoding();
                // Month and day are concatenated without padding between two fixed strings before
                // going through WelsaNo's Encrypt. For example, 3 March gives "33" and 12 November
                // gives "1112". Because this uses local time, both ends must agree on the date for
                // the value to match.
                string validation = "validation=" + WelsaNo.Encryption.MD5.Get().Encrypt("<validation-salt-prefix>" + DateTime.Now.Month + DateTime.Now.Day + "<validation-salt-suffix>");
                byte[] data = encoding.GetBytes(validation);

                // frogServer is expected as a bare host, optionally with a port. The scheme is
                // prefixed here, and this prefixed string is also what goes into the bypass list
                // below.
                frogServer = "http://" + frogServer;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(frogServer + "/aspect_summary.phtml");

                if (bypasProxy)
                {
                    string[] bypass = { frogServer };
                    // bypassOnLocal is true and the server URL is the only bypass entry, so
                    // requests to that host skip this proxy.
                    request.Proxy = new WebProxy("http://proxy.example:3128", true, bypass);
                }

                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // ContentLength must be set before GetRequestStream and equals the ASCII byte
                // count written next.
                request.ContentLength = data.Length;

                Stream stream = request.GetRequestStream();
                stream.Write(data, 0, data.Length);
                stream.Close();

                // GetResponse throws a WebException for many error statuses, so those reach the
                // catch block rather than the else branch below.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                string content = String.Empty;
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    Stream answer = response.GetResponseStream();
                    StreamReader sr = new StreamReader(answer);
                    content = sr.ReadToEnd();

                    if (content.StartsWith("aspects "))
                    {
                        // Drops the 8-character "aspects " prefix. For example, with school
                        // reference "ABC", the body "aspects ABC12 XYZ7 ABC0" leaves tokens
                        // "ABC12", "XYZ7" and "ABC0", of which only "12" is kept.
                        content = content.Remove(0, 8);
                        string[] references = content.Split(' ');

                        string schoolRef = WelsaNo.School.Get().SchoolReference();
                        string aspect = string.Empty;
                        int aspectId = 0;

                        for (int i = 0; i < references.Length; i++)
                        {
                            if (references[i].StartsWith(schoolRef))
                            {
                                // Replace removes every occurrence of the school reference, not
                                // just the leading one.
                                aspect = references[i].Replace(schoolRef, "");
                                // TryParse leaves 0 on failure, so non-numeric remainders and a
                                // literal 0 are both dropped. The stored value is the string, not
                                // the parsed int.
                                int.TryParse(aspect, out aspectId);

                                if (aspectId != 0)
                                {
                                    aspects.Add(aspect);
                                }
                            }
                        }
                    }
                }
                else
                {
                    Console.WriteLine("Response Code: " + response.StatusCode.ToString());
                }
                response.Close();


            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
                // The exception is rethrown after printing, so callers see every failure and lose
                // any aspects already gathered.
                throw;
            }

            Console.WriteLine("Total Aspects: " + aspects.Count.ToString());

            return aspects;
        }
    }
}
