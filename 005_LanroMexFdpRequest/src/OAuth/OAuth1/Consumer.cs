using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace LanroMex.OAuth.OAuth1
{
    /// <summary>
    /// The application's OAuth 1.0 key and secret, and the one HMAC-SHA1 signing of requests
    /// (RFC 5849) that LanroMex.Fdp.Server and FDP.OAuth.Consumer both use.
    /// </summary>
    public class Consumer
    {
        public string Key { get; private set; }
        public string Secret { get; private set; }

        public Consumer(string key, string secret)
        {
            this.Key = key;
            this.Secret = secret;
        }

        /// <summary>
        /// A signed request: parameters go in the query for GET and in a form body otherwise;
        /// "oauth_" ones (callback, verifier) go in the Authorization header.
        /// </summary>
        public HttpWebRequest CreateRequest(string method, string url, IEnumerable<Parameter> parameters, string token, string tokenSecret, string realm, IWebProxy proxy = null)
        {
            StringBuilder fields = new StringBuilder();
            foreach (Parameter p in parameters)
                if (!p.Name.StartsWith("oauth_"))
                    fields.Append(fields.Length == 0 ? "" : "&").Append(Escape(p.Name)).Append('=').Append(Escape(p.Value));

            string address = url;
            if (method == "GET" && fields.Length > 0)
                address += (url.Contains("?") ? "&" : "?") + fields;

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(address);
            request.Method = method;
            if (proxy != null)
                request.Proxy = proxy;
            request.Headers["Authorization"] = Authorization(method, url, parameters, token, tokenSecret, realm);
            if (method != "GET")
            {
                byte[] body = Encoding.UTF8.GetBytes(fields.ToString());
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);
            }
            return request;
        }

        /// <summary>
        /// The Authorization header value. The parameters signed are the URL's query, the given
        /// parameters (a form body's fields; none for a multipart body) and the oauth_ values.
        /// </summary>
        public string Authorization(string method, string url, IEnumerable<Parameter> parameters, string token, string tokenSecret, string realm, string nonce = null, string timestamp = null)
        {
            List<Parameter> oauth = new List<Parameter>();
            oauth.Add(new Parameter("oauth_consumer_key", this.Key));
            oauth.Add(new Parameter("oauth_nonce", nonce ?? Guid.NewGuid().ToString("N")));
            oauth.Add(new Parameter("oauth_signature_method", "HMAC-SHA1"));
            oauth.Add(new Parameter("oauth_timestamp", timestamp ?? ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString()));
            if (!string.IsNullOrEmpty(token))
                oauth.Add(new Parameter("oauth_token", token));
            oauth.Add(new Parameter("oauth_version", "1.0"));

            List<Parameter> signed = new List<Parameter>(oauth);
            foreach (Parameter p in parameters)
            {
                if (p.Name.StartsWith("oauth_"))
                    oauth.Add(p);
                signed.Add(p);
            }

            HMACSHA1 hmac = new HMACSHA1(Encoding.ASCII.GetBytes(Escape(this.Secret) + "&" + Escape(tokenSecret)));
            string signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(BaseString(method, url, signed))));
            oauth.Add(new Parameter("oauth_signature", signature));

            StringBuilder header = new StringBuilder("OAuth ");
            if (!string.IsNullOrEmpty(realm))
                header.Append("realm=\"").Append(Escape(realm)).Append("\", ");
            for (int i = 0; i < oauth.Count; i++)
                header.Append(i == 0 ? "" : ", ").Append(Escape(oauth[i].Name)).Append("=\"").Append(Escape(oauth[i].Value)).Append('"');
            return header.ToString();
        }

        /// <summary>
        /// METHOD&amp;url&amp;parameters, each escaped: the URL without query, default port or
        /// fragment; the parameters (with the URL's query) escaped and sorted by name, then value.
        /// </summary>
        public static string BaseString(string method, string url, IEnumerable<Parameter> parameters)
        {
            Uri uri = new Uri(url);
            List<string> pairs = new List<string>();
            foreach (Parameter p in ParseQuery(uri.Query.TrimStart('?')))
                pairs.Add(Escape(p.Name) + "=" + Escape(p.Value));
            foreach (Parameter p in parameters)
                if (!(p is FileParameter))
                    pairs.Add(Escape(p.Name) + "=" + Escape(p.Value));
            pairs.Sort(string.CompareOrdinal);

            string normal = uri.Scheme.ToLowerInvariant() + "://" + uri.Host.ToLowerInvariant() + (uri.IsDefaultPort ? "" : ":" + uri.Port) + uri.AbsolutePath;
            return method.ToUpperInvariant() + "&" + Escape(normal) + "&" + Escape(string.Join("&", pairs.ToArray()));
        }

        /// <summary>
        /// Reads "a=1&amp;b=2" (a URL query or a token reply) into parameters.
        /// </summary>
        public static List<Parameter> ParseQuery(string query)
        {
            List<Parameter> list = new List<Parameter>();
            foreach (string pair in query.Split('&'))
            {
                if (pair.Length == 0)
                    continue;
                string[] part = pair.Split(new char[] { '=' }, 2);
                list.Add(new Parameter(Uri.UnescapeDataString(part[0].Replace('+', ' ')), part.Length > 1 ? Uri.UnescapeDataString(part[1].Replace('+', ' ')) : ""));
            }
            return list;
        }

        /// <summary>
        /// Percent-encodes the UTF-8 bytes of everything but A-Z a-z 0-9 - . _ ~ (RFC 3986).
        /// </summary>
        public static string Escape(string value)
        {
            StringBuilder result = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(value ?? string.Empty))
            {
                if ((b >= 'A' && b <= 'Z') || (b >= 'a' && b <= 'z') || (b >= '0' && b <= '9') || b == '-' || b == '.' || b == '_' || b == '~')
                    result.Append((char)b);
                else
                    result.Append('%').Append(b.ToString("X2"));
            }
            return result.ToString();
        }
    }
}
