using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using LanroMex.OAuth;
using LanroMex.OAuth.OAuth1;

namespace LanroMex.Fdp
{
    /// <summary>
    /// The Frog API at &lt;baseUrl&gt;/api/1/, called as one consumer with one access token; every
    /// request is OAuth 1.0 signed and names its Frog method and fmt=xml in the query.
    /// </summary>
    public class Server
    {
        private string baseUrl;
        private WebProxy proxy;
        private Consumer consumer;
        private AccessToken accessToken;

        public Server(string baseUrl, WebProxy proxy, Consumer consumer, AccessToken accessToken)
        {
            this.baseUrl = baseUrl;
            this.proxy = proxy;
            this.consumer = consumer;
            this.accessToken = accessToken;
        }

        public Response.Responses.Import MakeRequest(Request.Requests.Imports.Documents.Import request)
        {
            return new Response.Responses.Import(this.Send(request.HttpMethod, request.FrogMethod, request.GenerateParameters()));
        }

        /// <summary>
        /// Sends any request and gives the reply's text.
        /// </summary>
        public string MakeRequest<T>(Api.Request.Requests.Base<T> request) where T : Api.Request.Objects.Base, new()
        {
            return this.Send(request.HttpMethod, request.FrogMethod, request.GenerateParameters());
        }

        /// <summary>
        /// A multipart body when a file is among the parameters (its fields are then not signed),
        /// else a query (GET) or form body (POST). An error reply's body is read like any other.
        /// </summary>
        private string Send(HttpMethod method, string frogMethod, Parameters parameters)
        {
            string url = this.baseUrl + "/api/1/?method=" + Consumer.Escape(frogMethod) + "&fmt=xml";
            HttpWebRequest request;
            if (parameters.Exists(delegate(Parameter p) { return p is FileParameter; }))
            {
                string boundary = "----LanroMex" + Guid.NewGuid().ToString("N");
                byte[] body = Multipart(parameters, boundary);
                request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = method.ToString();
                if (this.proxy != null)
                    request.Proxy = this.proxy;
                request.Headers["Authorization"] = this.consumer.Authorization(request.Method, url, new Parameter[0], this.accessToken.Key, this.accessToken.Secret, null);
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);
            }
            else
                request = this.consumer.CreateRequest(method.ToString(), url, parameters, this.accessToken.Key, this.accessToken.Secret, null, this.proxy);

            WebResponse response;
            try
            {
                response = request.GetResponse();
            }
            catch (WebException e)
            {
                if (e.Response == null)
                    throw;
                response = e.Response;
            }
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// A multipart/form-data body: one part per field, file parts carrying the file's bytes.
        /// </summary>
        public static byte[] Multipart(IEnumerable<Parameter> parameters, string boundary)
        {
            MemoryStream body = new MemoryStream();
            foreach (Parameter p in parameters)
            {
                FileParameter file = p as FileParameter;
                string head = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + p.Name + "\"";
                if (file != null)
                    head += "; filename=\"" + file.FileName + "\"\r\nContent-Type: " + file.Mime;
                byte[] bytes = Encoding.UTF8.GetBytes(head + "\r\n\r\n");
                body.Write(bytes, 0, bytes.Length);
                bytes = file != null ? File.ReadAllBytes(file.Path) : Encoding.UTF8.GetBytes(p.Value);
                body.Write(bytes, 0, bytes.Length);
                body.Write(new byte[] { 13, 10 }, 0, 2);
            }
            byte[] end = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");
            body.Write(end, 0, end.Length);
            return body.ToArray();
        }
    }
}
