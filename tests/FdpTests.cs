/*
 * Tests the FDP OAuth client and server wrapper against a server on localhost. One test runs a
 * full OAuth 1 sign-in: a wrong verifier must fail before the right one yields a token the server
 * recognises. The other checks that error replies carrying code 3 surface as FDPException and show
 * up in the server's request log. Each test first calls FrogStandIn.Ensure, which fails fast with
 * a start instruction when nothing answers on localhost, and otherwise returns the data folder
 * where the server writes requests.log.
 */
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using FDP.OAuth;
using Xunit;

namespace Tests
{
    /// <summary>The FDP client (003) against the server stand-in: OAuth sign-in and error replies.</summary>
    public class FdpTests
    {
        [Fact]
        public void SignInTradesTheVerifierForAnAccessTokenTheServerKnows()
        {
            FrogStandIn.Ensure();
            Consumer consumer = new Consumer("YOUR_CONSUMER_KEY", "YOUR_CONSUMER_SECRET");
            RequestToken requestToken = consumer.ObtainUnauthorizedRequestToken("http://localhost/api/1/oauth1.php/request-token", "http://localhost/");
            string page = new WebClient().DownloadString(Consumer.BuildUserAuthorizationURL("http://localhost/app/login", requestToken));
            // The verifier is taken as the digits inside the first code element of the
            // authorization page that the server returns for this request token.
            string verifier = Regex.Match(page, "<code>(\\d+)</code>").Groups[1].Value;

            // Appending a digit gives a verifier the server must reject, so this exchange has to
            // throw. The test relies on the request token still being usable afterwards, because
            // the next line trades it successfully.
            Assert.ThrowsAny<WebException>(() => consumer.RequestAccessToken(verifier + "0", requestToken, "http://localhost/api/1/oauth1.php/access-token", "http://localhost/"));
            AccessToken token = consumer.RequestAccessToken(verifier, requestToken, "http://localhost/api/1/oauth1.php/access-token", "http://localhost/");

            HttpWebResponse response = consumer.AccessProtectedResource(token, "http://localhost/api/1/", "GET", "localhost",
                new[] { new Parameter("method", "auth.whoAmI"), new Parameter("fmt", "Xml") });
            string reply = new StreamReader(response.GetResponseStream()).ReadToEnd();
            // The reply must echo this exact token beside token_known 1, so a token that the
            // server did not issue would not pass.
            Assert.Contains("<oauth_token>" + token.TokenValue + "</oauth_token><token_known>1</token_known>", reply);
        }

        [Fact]
        public void ErrorStatusCodesBecomeExceptions()
        {
            FrogStandIn.Ensure();
            FDP.Server server = new FDP.Server("localhost", new Consumer("k", "s"), new AccessToken("t", "ts"));

            // A random suffix keeps this external id unknown to the server, so the lookup fails
            // with code 3, and the log line checked below belongs only to this run.
            string nobody = "s0/0/nobody" + Guid.NewGuid().ToString("N");
            FDP.FDPException e = Assert.Throws<FDP.FDPException>(() => server.Users().GetByExternalId(nobody));
            Assert.Equal("3", e.Code);

            FDP.Document document = new FDP.Document();
            document.ExternalId = "1";
            document.CategoryName = "Reports";
            document.User = new FDP.User();
            document.User.Uuid = "no-such-uuid-" + Guid.NewGuid().ToString("N");
            string file = Path.Combine(Run.NewFolder(), "a.pdf");
            File.WriteAllText(file, "%PDF-1.4");
            // The plain-form check (a Set call) keeps the status code too; both go over https.
            e = Assert.Throws<FDP.FDPException>(() => server.Documents().ImportCheck(document, file));
            Assert.Equal("3", e.Code);
            // Ensure is called again here only to learn the data folder. Each logged line holds
            // scheme, method, path, HTTP status and the reply's code and message. Both failures
            // arrive with HTTP 200, so the code comes from the reply body.
            string requests = File.ReadAllText(Path.Combine(FrogStandIn.Ensure(), "requests.log"));
            Assert.Contains("https GET /api/1/ -> 200 code 3 User not found: " + nobody, requests);
            Assert.Contains("https POST /api/1/ -> 200 code 3 Unknown user: " + document.User.Uuid, requests);
            // ImportNew is given its own LanroMex server for the upload. Only the message of
            // whatever it throws is checked, and that message must carry the server's text for the
            // unknown uuid.
            Exception x = Assert.ThrowsAny<Exception>(() => server.Documents().ImportNew(document, file, "a.pdf",
                new LanroMex.Fdp.Server("https://localhost", new WebProxy(), new LanroMex.OAuth.OAuth1.Consumer("k", "s"), new LanroMex.OAuth.OAuth1.AccessToken("t", "ts"))));
            Assert.Equal("Unknown user: " + document.User.Uuid, x.Message);
        }
    }

    /// <summary>The Frog server stand-in on localhost (ports 80 and 443), started as the README says.</summary>
    internal static class FrogStandIn
    {
        /// <summary>Checks it runs and gives its data folder.</summary>
        public static string Ensure()
        {
            string index;
            try
            {
                index = new WebClient().DownloadString("http://localhost/");
            }
            catch (WebException e)
            {
                throw new InvalidOperationException("Start the Frog server stand-in first: bash stubs/FrogServer/start", e);
            }
            return Regex.Match(index, "data folder: (.*)").Groups[1].Value.Trim();
        }
    }
}
