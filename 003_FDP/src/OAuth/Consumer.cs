/*
 * Runs the OAuth 1.0 sign-in with one shared LanroMex consumer. ObtainUnauthorizedRequestToken
 * posts with an out-of-band callback, the user opens BuildUserAuthorizationURL's address and reads
 * off a verifier, and RequestAccessToken trades that verifier and the request token for an access
 * token. Both token replies are parsed by ReadToken. The access token then signs calls, either as
 * a plain query or form request or as a multipart upload.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using Krystalware.UploadHelper;

namespace FDP.OAuth
{
    /// <summary>
    /// The OAuth 1.0 steps (request token, user authorisation, access token) and signed calls;
    /// the signing itself is LanroMex.OAuth.OAuth1.Consumer's.
    /// </summary>
    public class Consumer
    {
        private LanroMex.OAuth.OAuth1.Consumer consumer;

        public Consumer(string consumerKey, string consumerSecret)
        {
            consumer = new LanroMex.OAuth.OAuth1.Consumer(consumerKey, consumerSecret);
        }

        /// <summary>
        /// Out of band callback: the sign-in page shows the verifier, which the user types in.
        /// </summary>
        public RequestToken ObtainUnauthorizedRequestToken(string url, string realm)
        {
            // Because of its oauth_ prefix this goes into the Authorization header and is signed,
            // so the POST body stays empty.
            Parameter[] paramaters = { new Parameter("oauth_callback", "oob") };
            // There is no token yet, so the header carries no oauth_token and the HMAC key is the
            // escaped consumer secret followed by "&".
            Dictionary<string, string> reply = ReadToken(consumer.CreateRequest("POST", url, paramaters, null, null, realm));
            return new RequestToken(reply["oauth_token"], reply["oauth_token_secret"]);
        }

        public static string BuildUserAuthorizationURL(string url, RequestToken token)
        {
            // The token is percent-encoded, so a value "a b" becomes "a%20b"; the url is expected
            // to carry no query of its own.
            return url + "?oauth_token=" + LanroMex.OAuth.OAuth1.Consumer.Escape(token.TokenValue);
        }

        public AccessToken RequestAccessToken(string verifier, RequestToken token, string url, string realm)
        {
            Parameter[] paramaters = { new Parameter("oauth_verifier", verifier) };
            // The request token's secret joins the signing key, so the verifier is only accepted
            // with the matching token.
            Dictionary<string, string> reply = ReadToken(consumer.CreateRequest("POST", url, paramaters, token.TokenValue, token.TokenSecret, realm));
            return new AccessToken(reply["oauth_token"], reply["oauth_token_secret"]);
        }

        public HttpWebResponse AccessProtectedResource(AccessToken token, string url, string method, string realm, Parameter[] paramaters)
        {
            // GET puts the parameters in the query; any other method sends them as a form body,
            // and both are signed.
            return (HttpWebResponse)consumer.CreateRequest(method, url, paramaters, token.TokenValue, token.TokenSecret, realm).GetResponse();
        }

        /// <summary>
        /// A multipart upload: only the URL's query and the oauth_ values are signed.
        /// </summary>
        public HttpWebResponse AccessProtectedResourceFiles(AccessToken token, string url, string method, string realm, Parameter[] paramaters, List<UploadFile> files)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            // An empty parameter list keeps the form fields out of the signature, matching a
            // multipart body.
            request.Headers["Authorization"] = consumer.Authorization(method, url, new Parameter[0], token.TokenValue, token.TokenSecret, realm);

            NameValueCollection form = new NameValueCollection();
            foreach (Parameter p in paramaters)
                form.Add(p.Name, p.Value);

            return HttpUploadHelper.Upload(request, files.ToArray(), form);
        }

        /// <summary>
        /// Reads a token reply (oauth_token=...&amp;oauth_token_secret=...); any other reply is an
        /// error carrying the reply's text.
        /// </summary>
        private Dictionary<string, string> ReadToken(HttpWebRequest request)
        {
            string text;
            // GetResponse throws on an error status, so the check below only meets successful
            // replies.
            using (StreamReader reader = new StreamReader(request.GetResponse().GetResponseStream()))
                text = reader.ReadToEnd();

            Dictionary<string, string> reply = new Dictionary<string, string>();
            // Trim drops trailing whitespace that would otherwise end up in the last value; a
            // repeated name keeps its last value.
            foreach (LanroMex.OAuth.Parameter p in LanroMex.OAuth.OAuth1.Consumer.ParseQuery(text.Trim()))
                reply[p.Name] = p.Value;
            if (!reply.ContainsKey("oauth_token") || !reply.ContainsKey("oauth_token_secret"))
                throw new Exception(text);

            return reply;
        }
    }
}
