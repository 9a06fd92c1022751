/*
 * Uploads one image file to the FrogServer host as a form POST. The post carries a base64
 * reference built from the school reference and the given id, the file name, and the file's bytes
 * as base64. The reply body is only logged, and any exception is logged and swallowed, so the
 * caller gets no result.
 */
using System;
using System.IO;
using System.Text;
using System.Net;

namespace MISExtractor
{
    class MISImageThrower
    {
        public MISImageThrower()
        {
        }

        public void Throw(string path, string fileName, int id)
        {
            try
            {
                UTF8Encoding encoding = new UTF8Encoding();

                // The id is appended as text, so id 12 adds "12" to the school reference, before
                // UTF-8 and base64 encoding.
                string reference = WelsaNo.School.Get().SchoolReference() + id.ToString();

                byte[] referenceBytes = encoding.GetBytes(reference);

                // Base64 can contain +, / and =, so each value is URL-encoded to come through form
                // decoding unchanged.
                string post = "id=" + WebUtility.UrlEncode(Convert.ToBase64String(referenceBytes)) + "&name=" + WebUtility.UrlEncode(fileName);

                byte[] imageBuffer;
                // The file is path, a backslash, then fileName, so photos and a.jpg give
                // photos\a.jpg; it is read whole into memory.
                using (FileStream fs = new FileStream(path + @"\" + fileName, FileMode.Open, FileAccess.Read))
                {
                    imageBuffer = new byte[fs.Length];
                    fs.Read(imageBuffer, 0, imageBuffer.Length);
                }
                string imageBase64 = Convert.ToBase64String(imageBuffer, Base64FormattingOptions.None);

                post += "&image=" + WebUtility.UrlEncode(imageBase64);

                byte[] originalBytes = encoding.GetBytes(post);

                HttpWebRequest webRequest;

                string serverConnection = string.Empty;

                // serverConnection holds only the scheme here; the host comes from FrogServer when
                // the URL is built below.
                if (Global.Get().UseSSL)
                    serverConnection = "https://";
                else
                    serverConnection = "http://";

                webRequest = (HttpWebRequest)HttpWebRequest.Create(serverConnection + Global.Get().FrogServer + "/photo_catch.phtml");

                #region Proxy Bypass list
                string[] proxyByPassList = { serverConnection };
                #endregion

                if (Global.Get().BypassProxy)
                {
                    webRequest.Proxy = new WebProxy("http://proxy.example:3128", true, proxyByPassList);
                }

                // This process-wide setting sends the body without waiting for a 100-Continue
                // reply.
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

                // A 200 reply body is logged; for any other status the still-empty status string
                // is logged.
                if (webResponse.StatusCode == HttpStatusCode.OK)
                {
                    // Get response stream.
                    Stream responseStream = webResponse.GetResponseStream();

                    // Read response stream.
                    StreamReader streamReader = new StreamReader(responseStream);
                    status = streamReader.ReadToEnd();

                    Global.Get().WriteToLog(status);
                }
                else
                {
                    Global.Get().WriteToLog(status);
                }
                webResponse.Close();

            }
            catch (Exception sysError)
            {
                Global.Get().WriteToLog(sysError);
            }
        }
    }
}
