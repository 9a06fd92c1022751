/*
 * Runs documents.exe against a data file built for each test. The constructor points the
 * registry's InstPath at a fresh install folder, registers content types for .pdf and .docx,
 * writes a config that selects the Documents database and documents from a start date, and
 * rewrites Test.xml's Documents table as Documents.xml with five documents whose ids come from a
 * random base. Dispose restores InstPath and logs the LanvaRa singletons back into the shared test
 * data, because the SIMS collection shares them. One test runs the program and meets the licence
 * refusal. The other replays the program's main loop through reflection to reach the upload.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>documents.exe (002) on the SIMS test data (database "Documents": the test school's pupils
    /// with their Word documents and PDFs) and the Frog server stand-in.</summary>
    [Collection("SIMS")]
    public class DocumentsTests : IDisposable
    {
        private readonly SIMSFolder sims;
        /// <summary>
        /// The path ends with "/" because file names are appended to it directly, as with
        /// "config.xml" and "tmp" below.
        /// </summary>
        private readonly string install = Run.NewFolder() + "/";
        private readonly object oldInstPath;
        /// <summary>
        /// A random multiple of 10 between 100000 and 999990. For example, 12345 gives the ids
        /// 123451 to 123455, so this run's document folders on the shared server do not collide
        /// with an earlier run's.
        /// </summary>
        private readonly int id = new Random().Next(10000, 99999) * 10;

        public DocumentsTests(SIMSFolder sims)
        {
            this.sims = sims;
            FrogStandIn.Ensure();
            // Setup steps a Windows install does (README): the install folder and the file types.
            // (Mono writes a key's values to its file when the key is closed.)
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Frog\SIMS Extractor"))
            {
                oldInstPath = key.GetValue("InstPath");
                key.SetValue("InstPath", install);
            }
            foreach (string[] type in new[] { new[] { ".pdf", "application/pdf" }, new[] { ".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" } })
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(type[0]))
                    key.SetValue("Content Type", type[1]);

            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(Run.Bin, "config.xml"));
            config.SelectSingleNode("Config/Username").InnerText = "admin";
            config.SelectSingleNode("Config/Password").InnerText = WelsaNo.Encryption.Encryptor.Get().Encrypt("secret", Run.PasswordKey);
            config.SelectSingleNode("Config/SIMSDatabase").InnerText = "Documents";
            config.SelectSingleNode("Config/DocumentsFrom").InnerText = "2024-01-01";
            config.Save(install + "config.xml");

            DataSet data = new DataSet();
            data.ReadXml(Path.Combine(sims.Folder, "Test.xml"));
            DataTable documents = data.Tables["Documents"];
            // The rows copied from Test.xml are removed, so these five are the only documents.
            documents.Rows.Clear();
            // A minimal PDF. It is compared byte for byte later, which shows that PDFs pass
            // through without conversion.
            byte[] pdf = Encoding.ASCII.GetBytes("%PDF-1.4\n% scan\n%%EOF\n");
            // The arguments are id, person, document type, file name and content. Only Ann's third
            // document has type 2.
            AddDocument(documents, id + 1, 1001, 1, "Ann report (2).docx", Docx);
            AddDocument(documents, id + 2, 1001, 1, "Ann scan.pdf", pdf);
            AddDocument(documents, id + 3, 1001, 2, "Ann letter.pdf", pdf);
            AddDocument(documents, id + 4, 1002, 1, "Ben report.docx", Docx);
            AddDocument(documents, id + 5, 1002, 1, "Ben scan.pdf", pdf);
            data.WriteXml(Path.Combine(sims.Folder, "Documents.xml"));
        }

        public void Dispose()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Frog\SIMS Extractor"))
                key.SetValue("InstPath", oldInstPath ?? "");
            // Back to the SIMS test data the other SIMS tests read.
            LanvaRa.Global.Get().SIMSUser.Username = "admin";
            // Login needs the plain password; GetSIMSIni reads the SIMS.ini again before logging
            // in.
            LanvaRa.Global.Get().SIMSUser.Password = "secret";
            LanvaRa.Global.Get().GetSIMSIni();
            LanvaRa.Login.Get().LogInUser();
        }

        [Fact]
        public void RunStopsAtTheRefusedLicenceCheck()
        {
            string folder = Run.NewFolder();
            string output;

            // Exit code 1 is the licence refusal; the log also records the -dtypes value it was
            // given.
            Assert.Equal(1, Run.ExitCode("documents.exe", "-dtypes \"1;2;\" -year \"Y7\"", folder, out output));

            string log = File.ReadAllText(Path.Combine(folder, "documents.log"));
            Assert.Contains("-dtypes: 1;2;", log);
            Assert.Contains("No PEP License", log);
            Assert.DoesNotContain("###", log);
            Assert.Contains("Invalid PEP License", File.ReadAllText(Path.Combine(folder, "documents_errors.log")));
        }

        /// <summary>What Program.Main does after the licence check, through Extract's own methods.</summary>
        [Fact]
        public void BehindTheCheckEachPupilsDocumentsOfTheChosenTypeArriveAsPdf()
        {
            // Ensure returns the data folder of the shared local server.
            string server = FrogStandIn.Ensure();
            // The pupils the server knows (from the extractor's uploads on a real server).
            string users = Path.Combine(server, "users.txt");
            // The two users are appended only once, so repeated runs do not add duplicate lines.
            if (!File.Exists(users) || !File.ReadAllText(users).Contains("s123/4567/1002 "))
                File.AppendAllText(users, "s123/4567/1001 Ann Smith\ns123/4567/1002 Ben Jones\n");
            // Remembers where documents.log ends now, so that only this test's lines are read
            // later.
            long logStart = File.Exists("documents.log") ? new FileInfo("documents.log").Length : 0;
            Type programType = Type.GetType("Documents.Program, documents");
            // The true argument lets Activator use a non-public constructor.
            object extract = Activator.CreateInstance(Type.GetType("Documents.Extract, documents"), true);

            // The cast to object passes the string array as the single argument, not as the params
            // list itself.
            Call(extract, "ReadArgs", (object)new[] { "-dtypes", "1;", "-year", "Y7" });
            foreach (LanvaRa.Student student in LanvaRa.F.Students().GetByYear((string)Call(extract, "get_Year")))
            {
                FDP.User user = (FDP.User)Call(extract, "GetFDPUser", student);
                foreach (LanvaRa.Documents.Type type in (IEnumerable)Call(extract, "get_DocumentTypes"))
                    foreach (LanvaRa.Document document in LanvaRa.F.Documents().Populate(student, type, MISExtractor.Global.Get().DocumentsFrom, MISExtractor.Global.Get().ExtractEmptyDocumentStatus))
                        Call(extract, "Import", programType.GetMethod("BuildFDPDocument").Invoke(null, new object[] { document, type, user }), document);
            }
            // Close ends the run, and the tmp folder under the install folder is gone afterwards,
            // as the last assertion checks.
            Call(extract, "Close");

            // The docx names become .pdf and lose the "(2)" brackets. Documents 1, 2, 4 and 5 are
            // type 1, the only type selected.
            Assert.Equal(new[] { "Ann report 2.pdf s123/4567/1001", "Ann scan.pdf s123/4567/1001", "Ben report.pdf s123/4567/1002", "Ben scan.pdf s123/4567/1002" },
                new[] { 1, 2, 4, 5 }.Select(n => Imported(server, n, "name") + " " + Imported(server, n, "user_external_id")));
            Assert.All(new[] { 1, 2, 4, 5 }, n => Assert.Equal("Reports simspdf", Imported(server, n, "category_name") + " " + Imported(server, n, "file_type")));
            // Type 2 was not chosen, so the server never got document id+3.
            Assert.False(Directory.Exists(Path.Combine(server, "documents", (id + 3).ToString())));
            // The converted docx holds its paragraph as a PDF text operator.
            Assert.Contains("(Annual report) Tj", File.ReadAllText(Path.Combine(server, "documents", (id + 1).ToString(), "Ann_report_2.pdf")));
            Assert.Equal("%PDF-1.4\n% scan\n%%EOF\n", File.ReadAllText(Path.Combine(server, "documents", (id + 5).ToString(), "Ben_scan.pdf")));
            string checks = File.ReadAllText(Path.Combine(server, "documents", "checks.log"));
            Assert.All(new[] { 1, 2, 4, 5 }, n => Assert.Contains("\"external_id\": \"" + (id + n) + "\"", checks));

            string log;
            using (FileStream file = File.OpenRead("documents.log"))
            {
                file.Position = logStart;
                log = new StreamReader(file).ReadToEnd();
            }
            // Exactly the two docx files were converted; the four imports include the two PDFs as
            // they were.
            Assert.Equal(2, log.Split('\n').Count(line => line.TrimEnd().EndsWith(": Converted")));
            Assert.Equal(4, log.Split('\n').Count(line => line.Contains("---- Imported")));
            Assert.DoesNotContain("ERROR", log);
            Assert.False(Directory.Exists(install + "tmp"));
        }

        /// <summary>
        /// Reads one string field from the server's document.json for document id+n; the result is
        /// empty if the field is missing.
        /// </summary>
        private string Imported(string server, int n, string field)
        {
            string json = File.ReadAllText(Path.Combine(server, "documents", (id + n).ToString(), "document.json"));
            return System.Text.RegularExpressions.Regex.Match(json, "\"" + field + "\": \"([^\"]*)\"").Groups[1].Value;
        }

        /// <summary>
        /// Public instance methods only. The TargetInvocationException is unwrapped so that a
        /// failing call shows the program's own exception.
        /// </summary>
        private static object Call(object target, string method, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>
        /// Fills a row in column order. The named columns get the given values, and every other
        /// column gets the content as Base64.
        /// </summary>
        private static void AddDocument(DataTable documents, int id, int person, int type, string name, byte[] content)
        {
            documents.Rows.Add(documents.Columns.Cast<DataColumn>().Select(c => (object)(
                c.ColumnName == "ID" ? id.ToString() : c.ColumnName == "PersonID" ? person.ToString() : c.ColumnName == "DocumentTypeID" ? type.ToString()
                : c.ColumnName == "AttachmentName" ? name : c.ColumnName == "Status" ? "Public" : c.ColumnName == "LastModified" ? "2024-03-01"
                : c.ColumnName == "Summary" ? "About " + name : Convert.ToBase64String(content))).ToArray());
        }

        /// <summary>A Word document (.docx) with one paragraph, "Annual report".</summary>
        private static readonly byte[] Docx = Convert.FromBase64String("UEsDBBQAAAAIABWjjl3kaeokeAAAAJ8AAAARAAAAd29yZC9kb2N1bWVudC54bWxFzksKwzAMBNCrhBygCl10YVxDj"
            + "+LGbhKwPsgKbm/fOF108wZJDMg3l3jeMZMNbyxUXbuPq5k4gDqvGWO9sGQ6bi9WjHaMukBjTaI851o3WrDAdZpugHGjMfjmnpw+PaWjHQsPoj2WQbOwmoe+6uqp"
            + "nP5q8H8pfAFQSwECFAMUAAAACAAVo45d5GnqJHgAAACfAAAAEQAAAAAAAAAAAAAAgAEAAAAAd29yZC9kb2N1bWVudC54bWxQSwUGAAAAAAEAAQA/AAAApwAAAAAA");
    }
}
