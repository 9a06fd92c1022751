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
            string verifier = Regex.Match(page, "<code>(\\d+)</code>").Groups[1].Value;

            Assert.ThrowsAny<WebException>(() => consumer.RequestAccessToken(verifier + "0", requestToken, "http://localhost/api/1/oauth1.php/access-token", "http://localhost/"));
            AccessToken token = consumer.RequestAccessToken(verifier, requestToken, "http://localhost/api/1/oauth1.php/access-token", "http://localhost/");

            HttpWebResponse response = consumer.AccessProtectedResource(token, "http://localhost/api/1/", "GET", "localhost",
                new[] { new Parameter("method", "auth.whoAmI"), new Parameter("fmt", "Xml") });
            string reply = new StreamReader(response.GetResponseStream()).ReadToEnd();
            Assert.Contains("<oauth_token>" + token.TokenValue + "</oauth_token><token_known>1</token_known>", reply);
        }

        [Fact]
        public void ErrorStatusCodesBecomeExceptions()
        {
            FrogStandIn.Ensure();
            FDP.Server server = new FDP.Server("localhost", new Consumer("k", "s"), new AccessToken("t", "ts"));

            FDP.FDPException e = Assert.Throws<FDP.FDPException>(() => server.Users().GetByExternalId("s0/0/nobody"));
            Assert.Equal("3", e.Code);

            FDP.Document document = new FDP.Document();
            document.ExternalId = "1";
            document.CategoryName = "Reports";
            document.User = new FDP.User();
            document.User.Uuid = "no-such-uuid";
            string file = Path.Combine(Run.NewFolder(), "a.pdf");
            File.WriteAllText(file, "%PDF-1.4");
            Exception x = Assert.ThrowsAny<Exception>(() => server.Documents().ImportNew(document, file, "a.pdf",
                new LanroMex.Fdp.Server("https://localhost", new WebProxy(), new LanroMex.OAuth.OAuth1.Consumer("k", "s"), new LanroMex.OAuth.OAuth1.AccessToken("t", "ts"))));
            Assert.Equal("Unknown user: no-such-uuid", x.Message);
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
