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
            return Aspects.GetViewableAspects(frogServer, false);
        }
        public static List<string> GetViewableAspects(string frogServer, bool bypasProxy)
        {
            Console.WriteLine("Getting Viewable Aspects");
            List<string> aspects = new List<string>();

            try
            {
                ASCIIEncoding encoding = new ASCIIEncoding();
                string validation = "validation=" + WelsaNo.Encryption.MD5.Get().Encrypt("<validation-salt-prefix>" + DateTime.Now.Month + DateTime.Now.Day + "<validation-salt-suffix>");
                byte[] data = encoding.GetBytes(validation);

                frogServer = "http://" + frogServer;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(frogServer + "/aspect_summary.phtml");

                if (bypasProxy)
                {
                    string[] bypass = { frogServer };
                    request.Proxy = new WebProxy("http://proxy.example:3128", true, bypass);
                }

                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = data.Length;

                Stream stream = request.GetRequestStream();
                stream.Write(data, 0, data.Length);
                stream.Close();

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                string returnCode = String.Empty;
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    Stream answer = response.GetResponseStream();
                    StreamReader sr = new StreamReader(answer);
                    returnCode = sr.ReadToEnd();

                    if (returnCode.StartsWith("aspects "))
                    {
                        returnCode = returnCode.Remove(0, 8);
                        string[] ret = returnCode.Split(' ');

                        string schoolRef = WelsaNo.School.Get().SchoolReference();
                        string tmp = string.Empty;
                        int test = 0;

                        for (int i = 0; i < ret.Length; i++)
                        {
                            if (ret[i].StartsWith(schoolRef))
                            {
                                tmp = ret[i].Replace(schoolRef, "");
                                int.TryParse(tmp, out test);

                                if (test != 0)
                                {
                                    aspects.Add(tmp);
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
                throw;
            }

            Console.WriteLine("Total Aspects: " + aspects.Count.ToString());

            return aspects;
        }
    }
}
