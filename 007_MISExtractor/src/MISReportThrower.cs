/*
 * Uploads one report file to the FrogServer host the same way images are sent, posting the base64
 * reference, the file name and the report's base64 bytes. It also prints the reference and payload
 * size to the console and saves the reply to reports.txt. On any exception it prints and logs only
 * the message.
 */
using System;
using System.IO;
using System.Text;
using System.Net;

namespace MISExtractor
{
    class MISReportThrower
    {
        public MISReportThrower()
        {
        }

        public void Throw(string path, string fileName, int id)
        {
            try
            {
                UTF8Encoding encoder = new UTF8Encoding();

                // The id is appended as text to the school reference, which is then UTF-8 and
                // base64 encoded for the id field.
                string reference = WelsaNo.School.Get().SchoolReference() + id.ToString();

                byte[] referenceBytes = encoder.GetBytes(reference);

                string postData = "id=" + WebUtility.UrlEncode(Convert.ToBase64String(referenceBytes)) + "&name=" + WebUtility.UrlEncode(fileName);

                byte[] reportBuffer;
                // Reads the whole file at path\fileName into memory.
                using (FileStream fs = new FileStream(path + @"\" + fileName, FileMode.Open, FileAccess.Read))
                {
                    reportBuffer = new byte[fs.Length];
                    fs.Read(reportBuffer, 0, reportBuffer.Length);
                }
                string reportBase64 = Convert.ToBase64String(reportBuffer, Base64FormattingOptions.None);

                Console.WriteLine("Ref: " + reference);
                // URL-encoding keeps the base64 characters +, / and = intact in the form body.
                postData += "&report=" + WebUtility.UrlEncode(reportBase64);

                byte[] originalBytes = encoder.GetBytes(postData);

                // The size is the byte count of the whole encoded form body, which is also the
                // ContentLength.
                Console.WriteLine("Data Size: " + originalBytes.Length.ToString());

                HttpWebRequest webRequest;
                
                string serverConnection = string.Empty;

                // Scheme only, chosen by UseSSL; the host is joined from FrogServer below.
                if (Global.Get().UseSSL)
                    serverConnection = "https://";
                else
                    serverConnection = "http://";

                webRequest = (HttpWebRequest)HttpWebRequest.Create( serverConnection + Global.Get().FrogServer + "/report_catch.phtml");

                #region Proxy Bypass list
                string[] proxyByPassList = { serverConnection };
                #endregion

                if (Global.Get().BypassProxy)
                {
                    webRequest.Proxy = new WebProxy("http://proxy.example:3128", true, proxyByPassList);
                }

                // This process-wide setting sends the body without a 100-Continue wait.
                System.Net.ServicePointManager.Expect100Continue = false;

                webRequest.Method = "POST";
                webRequest.ContentType = "application/x-www-form-urlencoded";
                webRequest.ContentLength = originalBytes.Length;

                Stream requestStream;
                
                requestStream = webRequest.GetRequestStream();
                requestStream.Write(originalBytes, 0, originalBytes.Length);

                requestStream.Close();

                HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
                string status = string.Empty;

                if (webResponse.StatusCode == HttpStatusCode.OK)
                {
                    // Get response stream.
                    Stream responseStream = webResponse.GetResponseStream();

                    // Read response stream.
                    StreamReader streamReader = new StreamReader(responseStream);
                    status = streamReader.ReadToEnd();

                    // reports.txt is opened in the working directory and overwritten, so it holds
                    // only the latest reply.
                    using (StreamWriter sw = new StreamWriter("reports.txt"))
                    {
                        sw.WriteLine(status);
                    }
                    
                    Console.WriteLine(status);
                }
                else
                {
                    // On a non-200 reply nothing was read, so an empty line goes to the console
                    // and the log.
                    Console.WriteLine(status);
                    Global.Get().WriteToLog(status);
                }
                webResponse.Close();

            }
            catch (Exception sysError)
            {
                // Only the message is kept, not the stack trace, and the exception does not reach
                // the caller.
                Console.WriteLine("Request: " + sysError.Message);
                Global.Get().WriteToLog("Request: " + sysError.Message);
            }
        }
    }
}
