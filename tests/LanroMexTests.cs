/*
 * Tests the LanroMex request library. It covers a signed WhoAmI call to the local HTTPS server,
 * OAuth 1 base-string and Authorization-header building from fixed inputs, parameter generation
 * from request data objects including required-field checks, and the byte layout of multipart
 * bodies. Call<T> wraps any data object in the library's request base class, so its parameters can
 * be generated without a request class of its own. Text flattens the resulting Parameters into one
 * name=value line for comparison.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using LanroMex.OAuth;
using LanroMex.OAuth.OAuth1;
using Xunit;
using Objects = LanroMex.Fdp.Request.Objects;

namespace Tests
{
    /// <summary>The request library (005): a signed call to the server stand-in, then the rules under it.</summary>
    public class LanroMexTests
    {
        [Fact]
        public void WhoAmIIsSignedAndAnsweredByTheServer()
        {
            FrogStandIn.Ensure();
            LanroMex.Fdp.Server server = new LanroMex.Fdp.Server("https://localhost", new System.Net.WebProxy(),
                new Consumer("test-consumer", "consumer-secret"), new AccessToken("test-token", "token-secret"));

            string reply = server.MakeRequest(new LanroMex.Fdp.Request.Requests.Auth.WhoAmI());

            // The reply carries code 0 and echoes the consumer key and token that the server read
            // from the signed request, so a malformed header would show up here.
            Assert.Contains("<code>0</code>", reply);
            Assert.Contains("<consumer_key>test-consumer</consumer_key><oauth_token>test-token</oauth_token>", reply);
        }

        // Expected values from RFC 5849 (3.4.1.1, and the photos example of OAuth Core 1.0 A.5),
        // checked with Python's hmac/urllib.
        [Fact]
        public void SignatureBaseStringAndSignatureFollowOAuth1()
        {
            // The fields mix an empty value, a value with a space and the oauth_ parameters.
            // BaseString must merge them with the URL's query and percent-encode each pair. It
            // then sorts by name and then by value, so a3=2 q comes before a3=a. Finally it
            // encodes the whole list again, which is why a space appears as %2520.
            Parameter[] fields = { new Parameter("c2", ""), new Parameter("a3", "2 q"),
                new Parameter("oauth_consumer_key", "9dagj38o78pch4q4"), new Parameter("oauth_token", "kkg2d1bg8f75shh5"),
                new Parameter("oauth_signature_method", "HMAC-SHA1"), new Parameter("oauth_timestamp", "137131201"),
                new Parameter("oauth_nonce", "7d8f3e4a") };
            // The URL is normalised too: scheme and host are lowercased, the default port 80 is
            // dropped, and the query is removed from the encoded base URI.
            Assert.Equal("POST&http%3A%2F%2Fexample.com%2Frequest&a2%3Dr%2520b%26a3%3D2%2520q%26a3%3Da%26b5%3D%253D%25253D%26c%2540%3D%26c2%3D%26oauth_consumer_key%3D9dagj38o78pch4q4%26oauth_nonce%3D7d8f3e4a%26oauth_signature_method%3DHMAC-SHA1%26oauth_timestamp%3D137131201%26oauth_token%3Dkkg2d1bg8f75shh5",
                Consumer.BaseString("POST", "http://EXAMPLE.COM:80/request?b5=%3D%253D&a3=a&c%40=&a2=r%20b", fields));

            // Besides method, URL and an empty extra-parameter list, the token, secret, realm and
            // fixed trailing values are passed, so the header comes out the same on every run.
            string header = new Consumer("dpf43f3p2l4k3l03", "kd24iq12o263ja94").Authorization("GET",
                "http://photos.example.net/photos?file=vacation.jpg&size=original", new Parameter[0],
                "nnpp935s01sl7vtp", "pfkkdhi9sl3r4s00", "http://photos.example.net/", "kllo9940pd9333jh", "1191242096");
            // The header is a list of comma-separated quoted pairs. The realm comes first,
            // percent-encoded, then oauth_consumer_key. The signature comes last, with its base64
            // characters + / = written as %2B %2F %3D.
            Assert.StartsWith("OAuth realm=\"http%3A%2F%2Fphotos.example.net%2F\", oauth_consumer_key=\"dpf43f3p2l4k3l03\"", header);
            Assert.EndsWith("oauth_signature=\"tR3%2BTy81lMeYAr%2FFid0kMTYa%2FWM%3D\"", header);
            Assert.Contains("oauth_token=\"nnpp935s01sl7vtp\"", header);
        }

        [Fact]
        public void ParametersComeFromParameterPropertiesAndRequiredOnesMustBeSet()
        {
            // Only surname and the group ids are set, yet type is still sent as 0. The two group
            // ids are joined with a comma into one group value.
            var search = new Call<Objects.Users.Search>();
            search.Data.Surname = "Smith";
            search.Data.GroupIds.Add(3);
            search.Data.GroupIds.Add(5);
            Assert.Equal("surname=Smith group=3,5 type=0", Text(search.GenerateParameters()));

            var update = new Call<Objects.WebFiles.File.Update>();
            update.Data.PreviousModifiedDate = "2024-01-02";
            update.Data.File.Path = "/tmp/a/report.pdf";
            update.Data.File.Mime = "application/pdf";
            // A file property becomes a FileParameter whose value is the bare file name, while its
            // Path keeps the full path for the upload. Overwrite is sent as False although it was
            // never set.
            Parameters p = update.GenerateParameters();
            Assert.Equal("previous_modified_date=2024-01-02 overwrite=False file=report.pdf", Text(p));
            Assert.Equal("/tmp/a/report.pdf", ((FileParameter)p[2]).Path);

            // With the required previous_modified_date cleared, generation throws
            // ArgumentException instead of producing parameters without it. A GetChildren object
            // with nothing set fails the same way.
            update.Data.PreviousModifiedDate = null;
            Assert.Throws<ArgumentException>(() => update.GenerateParameters());
            Assert.Throws<ArgumentException>(() => new Call<Objects.Users.GetChildren>().GenerateParameters());
        }

        [Fact]
        public void MultipartBodyCarriesFieldsAndFileBytes()
        {
            string path = Path.Combine(Run.NewFolder(), "x.pdf");
            // The bytes 0 and 255 check that the file goes into the body raw and not as UTF-8
            // text.
            File.WriteAllBytes(path, new byte[] { 37, 0, 255 });

            // The fixed boundary BB makes the body predictable. Each part opens with --BB and
            // CRLF, and plain fields carry only Content-Disposition. The file part adds filename
            // and Content-Type. The body ends with CRLF then --BB--, and the non-ASCII name and
            // value are written as UTF-8.
            byte[] body = LanroMex.Fdp.Server.Multipart(new Parameter[] { new Parameter("name", "Zoë"),
                new FileParameter("file", "Zoë.pdf", "application/pdf", path) }, "BB");

            byte[] expected = Encoding.UTF8.GetBytes("--BB\r\nContent-Disposition: form-data; name=\"name\"\r\n\r\nZoë\r\n"
                + "--BB\r\nContent-Disposition: form-data; name=\"file\"; filename=\"Zoë.pdf\"\r\nContent-Type: application/pdf\r\n\r\n")
                .Concat(new byte[] { 37, 0, 255 }).Concat(Encoding.UTF8.GetBytes("\r\n--BB--\r\n")).ToArray();
            Assert.Equal(expected, body);
        }

        /// <summary>A request for data objects that have no request class of their own.</summary>
        private class Call<T> : LanroMex.Api.Request.Requests.Base<T> where T : LanroMex.Api.Request.Objects.Base, new()
        {
            /// <summary>
            /// GET and a fixed method name fill the abstract members; the tests use only the
            /// parameters generated from Data.
            /// </summary>
            public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
            public override string FrogMethod { get { return "test.call"; } }
        }

        private static string Text(Parameters parameters)
        {
            // Pairs are joined by single spaces with no leading space, so an empty Parameters
            // gives an empty string.
            StringBuilder text = new StringBuilder();
            foreach (Parameter p in parameters)
                text.Append(text.Length == 0 ? "" : " ").Append(p.Name).Append('=').Append(p.Value);
            return text.ToString();
        }
    }
}
