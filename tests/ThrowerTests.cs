/*
 * Tests uploads from the extractor. FormServer is an HttpListener on a local port whose background
 * thread decodes each request body as URL-encoded form fields, records them in Forms and answers
 * with the given function. ThrowerTests creates the extractor's thrower classes by reflection,
 * points them at that server through the shared Global settings, and checks the XML, image and
 * report fields that arrive. ExtractorUploadTests runs SIMSExtractor.exe and checks that a run
 * whose uploads all fail logs no success and leaves config.xml unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    /// <summary>A server on this machine that answers each request with answer(path, form) and keeps each
    /// form it receives, its fields decoded as a PHP server decodes them.</summary>
    internal sealed class FormServer : IDisposable
    {
        /// <summary>
        /// The listener thread appends to this list under a lock on the list itself; the tests read
        /// it after the upload calls have returned.
        /// </summary>
        public readonly List<Dictionary<string, string>> Forms = new List<Dictionary<string, string>>();
        private readonly HttpListener listener = new HttpListener();
        private readonly Thread thread;

        public FormServer(int port, Func<string, Dictionary<string, string>, string> answer)
        {
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            thread = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        Dictionary<string, string> form = new Dictionary<string, string>();
                        // The body is split on & and then at the first =, so an = inside a value
                        // survives. Each side is URL-decoded, which turns + into a space as PHP
                        // does. A pair without = gives an entry whose key and value are both the
                        // whole pair.
                        foreach (string pair in new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd().Split('&'))
                            form[WebUtility.UrlDecode(pair.Split('=')[0])] = WebUtility.UrlDecode(pair.Substring(pair.IndexOf('=') + 1));
                        lock (Forms) Forms.Add(form);
                        byte[] reply = Encoding.UTF8.GetBytes(answer(context.Request.Url.AbsolutePath, form));
                        // Keep-alive is off, so each request is answered and closed on its own
                        // connection.
                        context.Response.KeepAlive = false;
                        context.Response.OutputStream.Write(reply, 0, reply.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception) { }
            });
            thread.Start();
        }

        public void Dispose()
        {
            // Stopping the listener makes the blocked GetContext throw. The catch then ends the
            // thread's loop, so Join returns.
            listener.Stop();
            thread.Join();
        }
    }

    /// <summary>The extractor's uploads, sent in this process to a form server.</summary>
    [Collection("Extractor in-process")]
    public class ThrowerTests
    {
        private static object Thrower(string name, params object[] arguments)
        {
            // Classes are looked up by name in the extractor's assembly, and the arguments must
            // match one of their constructors.
            return Activator.CreateInstance(typeof(MISExtractor.Global).Assembly.GetType("MISExtractor." + name), arguments);
        }

        private static void Call(object thrower, string method, params object[] arguments)
        {
            thrower.GetType().GetMethod(method).Invoke(thrower, arguments);
        }

        private static void ThrowData(object thrower, string xml)
        {
            Call(thrower, "StringInput", xml);
            // Target is read from the shared FrogServer setting, so that setting must be in place
            // before ThrowData sends anything.
            Call(thrower, "Target", MISExtractor.Global.Get().FrogServer);
            Call(thrower, "ThrowData");
        }

        [Fact]
        public void UploadsArriveAsSentAndOverHttpsWhenTheThrowerIsToldTo()
        {
            // The XML holds escaped &, < and > plus a +, which checks that the form body is
            // encoded and the server receives the text unchanged.
            const string xml = "<DtPupils><Name>Smith &amp; Jones &lt;7A&gt;</Name><Note>1+1</Note></DtPupils>";
            byte[] image = { 0xFF, 0xD8, 0xFF, 0xFB, 0xEF, 0xFF };
            int port = School.FreePort();
            MISExtractor.Global settings = MISExtractor.Global.Get();
            // Global is a process-wide singleton. These settings point every thrower at plain http
            // on the chosen local port.
            settings.UseSSL = settings.BypassProxy = false;
            settings.FrogServer = "localhost:" + port;
            string folder = Run.NewFolder();
            File.WriteAllBytes(Path.Combine(folder, "1001.jpg"), image);
            using (FormServer server = new FormServer(port, (path, form) => "<STATUS>OK</STATUS>"))
            {
                ThrowData(Thrower("MISDataThrower"), xml);
                ThrowData(Thrower("MISAttendanceThrower"), xml);
                // The image and report throwers read 1001.jpg from the folder and send its bytes
                // base64-encoded, one form each.
                Call(Thrower("MISImageThrower"), "Throw", folder, "1001.jpg", 1001);
                Call(Thrower("MISReportThrower"), "Throw", folder, "1001.jpg", 1001);

                Assert.Equal(new[] { xml, xml }, server.Forms.GetRange(0, 2).ConvertAll(f => f["XMLDOC"]));
                Assert.Equal(Convert.ToBase64String(image), server.Forms[2]["image"]);
                Assert.Equal(Convert.ToBase64String(image), server.Forms[3]["report"]);

                // Told to use SSL, the data thrower does not send plain http.
                ThrowData(Thrower("MISDataThrower", true), xml);
                Assert.Equal(4, server.Forms.Count);
            }
        }
    }

    /// <summary>SIMSExtractor.exe runs: what arrives, and a run that sends nothing is no success (the
    /// settings stay as they were and historical attendance does not follow).</summary>
    public class ExtractorUploadTests
    {
        private static void EditData(School school, Func<string, string> edit)
        {
            // School.xml in the school's data folder is rewritten through the given edit before
            // the extractor starts.
            string data = Path.Combine(school.Sims, "School.xml");
            File.WriteAllText(data, edit(File.ReadAllText(data)));
        }

        [Fact]
        public void QuotesAndAmpersandsArriveAsTheyAre()
        {
            using (School school = new School())
            {
                // The XML-escaped ampersand must arrive decoded once as &, with the quotes kept as
                // they are.
                EditData(school, data => data.Replace("<Name>Maths 1</Name>", "<Name>\"Maths\" &amp; 1</Name>"));
                school.Groups("Rooms");
                school.Start();

                Assert.Equal(new[] { "\"Maths\" & 1" }, School.Column(school.Uploads().Single(), "DtRooms", "Room_Name"));
            }
        }

        [Theory]
        [InlineData("-normal", "Not throwing Xml.")]
        [InlineData("-results", "Not throwing Xml.")]
        [InlineData("-behaviour", "FAILED")]
        public void ARunThatSendsNothingWritesNoSettings(string job, string logged)
        {
            using (School school = new School(0))
            {
                // The school's pupils cannot be read (no date of birth), and the server refuses uploads.
                EditData(school, data => Regex.Replace(data, "(<DtPupils>.*?)<DOB>[^<]*</DOB>", "$1<DOB />"));
                // Historical attendance is switched on, so its absence from the log shows that the
                // failed run did not start it.
                school.Config(c => c.Element("HistoricalAttendance").Value = "True");
                // The config is read before the run so the test can show afterwards that the run
                // did not rewrite it.
                string config = File.ReadAllText(Path.Combine(school.Install, "config.xml"));
                // The port comes from the host:port value of FrogServer, so the form server
                // listens where the extractor will send.
                int port = int.Parse(XElement.Load(Path.Combine(school.Install, "config.xml")).Element("FrogServer").Value.Split(':')[1]);
                string log;
                // Version checks get a fixed answer, catch.phtml returns an ERROR status and any
                // other path gets REFUSED, so no upload can succeed.
                using (new FormServer(port, (path, form) => path == "/version_check.phtml" ? "90011" : path == "/catch.phtml" ? "<STATUS>ERROR</STATUS>" : "REFUSED"))
                    log = school.Start(job);

                // Each job logs its own failure text: the normal and results jobs say that no XML
                // is thrown, and the behaviour job logs FAILED.
                Assert.Contains(logged, log);
                Assert.DoesNotContain("Throw Success", log);
                Assert.DoesNotContain("Running Historical", log);
                Assert.Equal(config, File.ReadAllText(Path.Combine(school.Install, "config.xml")));
            }
        }
    }
}
