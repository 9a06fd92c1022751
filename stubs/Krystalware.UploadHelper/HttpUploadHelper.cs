// Stand-in for Krystalware.UploadHelper (a multipart file upload library not served by any package
// registry): only the members FDP calls, written from those calls.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;

namespace Krystalware.UploadHelper
{
    public static class HttpUploadHelper
    {
        /// <summary>
        /// Sends the form fields and files as a multipart/form-data body on the request (its
        /// method and headers already set) and gives the response.
        /// </summary>
        public static HttpWebResponse Upload(HttpWebRequest request, UploadFile[] files, NameValueCollection form)
        {
            string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
            MemoryStream body = new MemoryStream();
            foreach (string name in form.AllKeys)
                Write(body, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + name + "\"\r\n\r\n" + form[name] + "\r\n");
            foreach (UploadFile file in files)
            {
                Write(body, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + file.FieldName + "\"; filename=\"" + file.FileName + "\"\r\nContent-Type: " + file.ContentType + "\r\n\r\n");
                file.CopyTo(body);
                Write(body, "\r\n");
            }
            Write(body, "--" + boundary + "--\r\n");

            request.ContentType = "multipart/form-data; boundary=" + boundary;
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
                body.WriteTo(stream);

            return (HttpWebResponse)request.GetResponse();
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
