/*
 * School builds an installed school in a fresh folder and can start a local server process for it.
 * ExtractorTests run SIMSExtractor.exe under mono as a child process for each test, with
 * MONO_REGISTRY_PATH and SystemRoot pointed into that folder, then read log.txt and the uploads
 * the server stored. ExtractorProcess is a collection fixture that instead logs LanvaRa in for
 * this process against a School with no server. ExtractorGroupTests call groups directly and
 * capture their rows through the settings' XML writer into the throw file. Throw pairs the thrower
 * with a FormServer to check how parts are ordered and resent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using SIMSExtractorLibrary.Groups;
using WelsaNo.Encryption;
using Xunit;

namespace Tests
{
    /// <summary>A school running the extractor as installed: a SIMS folder (the stand-in's tools and
    /// tests/data/extractor/School.xml, its dates moved to today's academic year), a Windows folder with
    /// SIMS.ini, a registry of its own naming the install folder, the install folder (config.xml, build's
    /// PARAMS files, Logs, Photos, PupilReports, TmpData) and a Frog server stand-in of its own.</summary>
    internal sealed class School : IDisposable
    {
        /// <summary>
        /// Four levels above Run.Bin; build and stubs are found under this folder.
        /// </summary>
        public static readonly string Root = Path.GetFullPath(Path.Combine(Run.Bin, "..", "..", "..", ".."));
        /// <summary>
        /// A new folder for every School, so schools never share files.
        /// </summary>
        public readonly string Folder = Run.NewFolder();
        private Process server;

        public string Sims { get { return Path.Combine(Folder, "sims"); } }
        public string Install { get { return Path.Combine(Folder, "install"); } }
        public string Frog { get { return Path.Combine(Folder, "frog"); } }

        public School() : this(90011) { }

        /// <summary>
        /// A version of 0 or less starts no server, which ExtractorProcess relies on.
        /// </summary>
        public School(int frogVersion)
        {
            // The registry folder uses the layout that MONO_REGISTRY_PATH points to in Start, so
            // the child process reads the InstPath written below.
            foreach (string dir in new[] { "sims", "windows", "registry/LocalMachine/software/frog/sims extractor", "install/Logs", "install/TmpData", "install/Photos", "install/PupilReports", "frog" })
                Directory.CreateDirectory(Path.Combine(Folder, dir));
            WriteData("School");
            // connect.ini names the School database, which WriteData("School") creates as
            // School.xml.
            File.WriteAllText(Path.Combine(Sims, "connect.ini"), "ServerName=localhost\r\nDatabaseName=School\r\n");
            foreach (string tool in new[] { "CommandReporter.exe", "CommandReportImporter.exe", "pulsar.exe" })
                File.Copy(Path.Combine(Run.Bin, tool), Path.Combine(Sims, tool));
            File.WriteAllText(Path.Combine(Folder, "windows", "SIMS.ini"), "[Setup]\r\nSIMSDotNetDirectory=" + Sims + "\r\n");
            File.WriteAllText(Path.Combine(Folder, "registry/LocalMachine/software/frog/sims extractor/values.xml"),
                "<values><value name=\"InstPath\" type=\"string\">" + Install + "/</value></values>");
            // The build's PARAMS_*.xml files go into the install folder, where the live run later
            // rewrites their dates.
            foreach (string file in Directory.GetFiles(Path.Combine(Root, "build"), "PARAMS_*.xml"))
                File.Copy(file, Path.Combine(Install, Path.GetFileName(file)));
            File.Copy(Path.Combine(Run.Bin, "config.xml"), Path.Combine(Install, "config.xml"));
            // The port is picked first so the config can name the server's address before the
            // server starts.
            int port = FreePort();
            Config(c => { c.Element("Username").Value = "admin"; c.Element("FrogServer").Value = "localhost:" + port; });
            // Password edits the config again, so it runs after the other edits.
            Password("secret");
            if (frogVersion > 0)
                server = StartServer(Frog, port, frogVersion);
        }

        /// <summary>The data file as the database named, dates moved to today's academic year.</summary>
        public void WriteData(string database, string schoolName = "Test School")
        {
            // Placeholders in the data file: @T becomes today, and @S and @F become the academic
            // year's start and finish, all as yyyy-MM-dd. The school name is replaced last.
            string data = File.ReadAllText(Path.Combine(Run.Bin, "..", "..", "..", "data", "extractor", "School.xml"));
            data = data.Replace("@T", DateTime.Today.ToString("yyyy-MM-dd")).Replace("@S", WelsaNo.School.Get().AcademicYearStart().ToString("yyyy-MM-dd"))
                .Replace("@F", WelsaNo.School.Get().AcademicYearFinish().ToString("yyyy-MM-dd")).Replace("Test School", schoolName);
            File.WriteAllText(Path.Combine(Sims, database + ".xml"), data);
        }

        public void Config(Action<XElement> edit, string name = "config.xml")
        {
            // Loads, edits the root element and saves. Other names let tests edit a second config
            // such as other.xml.
            XDocument config = XDocument.Load(Path.Combine(Install, name));
            edit(config.Root);
            config.Save(Path.Combine(Install, name));
        }

        public void Password(string password)
        {
            Config(c => c.Element("Password").Value = Encryptor.Get().Encrypt(password, Run.PasswordKey));
        }

        /// <summary>Only the named groups are retrieved.</summary>
        public void Groups(params string[] retrieved)
        {
            // With no names given, every Data group's Retrieve is set to false.
            Config(c => { foreach (XElement data in c.Elements("Data")) data.Element("Retrieve").Value = retrieved.Contains((string)data.Attribute("Group")) ? "true" : "false"; });
        }

        /// <summary>The start command, from the install folder; gives the log.</summary>
        public string Start(params string[] arguments)
        {
            // Each argument is quoted so that one with spaces, such as "other connect.ini", stays
            // a single argument.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Root, "build", "SIMSExtractor.exe") + "\" " + string.Join(" ", arguments.Select(a => "\"" + a + "\"")));
            psi.WorkingDirectory = Install;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(Folder, "registry");
            psi.EnvironmentVariables["SystemRoot"] = Path.Combine(Folder, "windows");
            using (Process process = Process.Start(psi))
            {
                // Standard output is read to the end before WaitForExit, so a full pipe cannot
                // block the child.
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
            return File.ReadAllText(Path.Combine(Install, "Logs", "log.txt"));
        }

        /// <summary>The XML uploads the server stand-in stored, in the order they arrived.</summary>
        public List<XElement> Uploads()
        {
            // Sorting by file name gives the order of arrival, per the summary.
            return Directory.GetFiles(Path.Combine(Frog, "uploads"), "*.xml").OrderBy(f => f).Select(f => XElement.Load(f)).ToList();
        }

        public string Meta(int upload)
        {
            // The metadata JSON of the nth upload, counted in the same file-name order.
            return File.ReadAllText(Directory.GetFiles(Path.Combine(Frog, "uploads"), "*.json").OrderBy(f => f).ElementAt(upload));
        }

        public static string[] Column(XElement upload, string table, string column)
        {
            return upload.Elements(table).Select(row => (string)row.Element(column)).ToArray();
        }

        public static string[] Tables(XElement upload)
        {
            // Distinct element names in ordinal order, so the tests can compare them with fixed
            // arrays.
            return upload.Elements().Select(row => row.Name.LocalName).Distinct().OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        public static int FreePort()
        {
            // Port 0 lets the system choose a free port; the listener stops at once so the server
            // can bind to it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>The Frog server stand-in, http only, on the given port, storing what arrives in data.</summary>
        public static Process StartServer(string data, int port, int version)
        {
            ProcessStartInfo psi = new ProcessStartInfo("python3", "\"" + Path.Combine(Root, "stubs", "FrogServer", "frogserver.py") + "\" --data \"" + data + "\" --http-port " + port + " --https-port 0 --version " + version);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            Process process = Process.Start(psi);
            // Empty handlers with BeginOutputReadLine and BeginErrorReadLine keep both redirected
            // streams drained, so the server never blocks on a full pipe.
            process.OutputDataReceived += (s, e) => { };
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // Up to 100 tries, 100 ms apart (about 10 s); the process is returned as soon as the
            // port accepts a connection.
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) return process; }
                catch (SocketException) { System.Threading.Thread.Sleep(100); }
            }
            throw new InvalidOperationException("The Frog server stand-in did not start");
        }

        public void Dispose()
        {
            if (server != null && !server.HasExited)
                server.Kill();
        }
    }

    /// <summary>Each job of SIMSExtractor.exe, started as a school starts it, with the result read on the
    /// server stand-in's side. The licence is always refused there, so licensed parts are only logged and
    /// skipped here (ExtractorGroupTests runs them).</summary>
    public class ExtractorTests
    {
        /// <summary>
        /// The prefix that every id in these uploads carries, as the assertions show.
        /// </summary>
        private const string Ref = "123/4567/";

        [Fact]
        public void ALiveRunUploadsEveryEnabledGroupInOrderOfTheirDependencies()
        {
            using (School school = new School())
            {
                // With no arguments the extractor runs live.
                string log = school.Start();
                XElement upload = school.Uploads().Single();

                Assert.Contains("Parental Engagement: False", log);
                Assert.Contains("Throw Success.", log);
                // A live upload is sent with throwno 0; other jobs use other numbers below.
                Assert.Contains("\"throwno\": \"0\"", school.Meta(0));
                // Licensed groups (lesson and registration attendance, positive behaviour, SEN) are skipped.
                Assert.Equal(new[] { "DtAddress", "DtAttendance", "DtBehaviour", "DtClass", "DtClassPeriod", "DtDayEvents", "DtDiary", "DtGrades", "DtGradesetHistory",
                    "DtGradesets", "DtInfo", "DtLessonCodes", "DtMembers", "DtParents", "DtPeriodEvents", "DtPeriodInstances", "DtPupils", "DtReg", "DtRooms", "DtStaff",
                    "DtSubjects", "DtTeachers", "DtVersion" }, School.Tables(upload));
                // Both rows written for DtBehaviour here are negative; the positive ones need the
                // licence.
                Assert.Equal(new[] { "0", "0" }, School.Column(upload, "DtBehaviour", "Positive"));
                // The guest with no date of birth is logged and skipped; the pre-admission pupil comes first.
                Assert.Equal(new[] { Ref + "1005", Ref + "1001", Ref + "1002" }, School.Column(upload, "DtPupils", "Ref"));
                // Teachers run before staff, so staff are the non-teachers only.
                Assert.Equal(new[] { Ref + "2001", Ref + "2003" }, School.Column(upload, "DtTeachers", "Ref"));
                Assert.Equal(new[] { Ref + "2002" }, School.Column(upload, "DtStaff", "Ref"));
                // Registration groups: the Reg group runs before and after teachers, each run writes its rows.
                Assert.Equal(new[] { Ref + "71 " + Ref + "2001" }, upload.Elements("DtReg").Select(r => r.Element("Class_Group_ID").Value + " " + r.Element("Lecturer1").Value).Distinct());
                // Members: the pupils' year groups, then report members of classes already extracted.
                Assert.Equal(new[] { Ref + "Year 7 " + Ref + "1005", Ref + "Year 7 " + Ref + "1001", Ref + "Year 7 " + Ref + "1002", Ref + "301 " + Ref + "1001" },
                    upload.Elements("DtMembers").Select(m => m.Element("BaseGroupID").Value + " " + m.Element("Ref").Value));
                Assert.Equal(new[] { Ref + "5001" }, School.Column(upload, "DtPeriodInstances", "PeriodInstance_ID"));
                // The parents of the pupil who has left are not sent, nor is their address.
                Assert.Equal(new[] { Ref + "1001", Ref + "1005" }, School.Column(upload, "DtParents", "StudentID"));
                Assert.Equal(new[] { Ref + "1", Ref + "5" }, School.Column(upload, "DtAddress", "Id"));
                Assert.Equal(new[] { Ref + "2003" }, School.Column(upload, "DtClassPeriod", "Teacher_ID"));
                // The diary row with no end date is skipped; the one after it is sent.
                Assert.Equal(WelsaNo.School.Get().AcademicYearFinish().ToString("yyyy-MM-dd"), School.Column(upload, "DtDiary", "End_Date").Single());
                // Each parents report's own parameter file is dated now.
                foreach (string report in new[] { "DtParents", "DtPreParents" })
                    Assert.StartsWith(DateTime.Today.ToString("yyyy-MM-dd"), XElement.Load(Path.Combine(school.Install, "PARAMS_" + report + ".xml")).Descendants("Date").Single().Value);
                Assert.False(File.Exists(Path.Combine(school.Install, "throw.xml")));
            }
        }

        [Theory]
        [InlineData("-normal")]
        [InlineData("-cache")]
        [InlineData("-year", "y7")]
        [InlineData("whatever")]
        [InlineData("-live")]
        public void OtherSwitchesRunTheLiveUpload(params string[] arguments)
        {
            using (School school = new School())
            {
                // Every group is switched off, yet the upload still holds the six tables asserted
                // below.
                school.Groups();
                string log = school.Start(arguments);

                Assert.Equal(new[] { "DtClass", "DtInfo", "DtMembers", "DtPupils", "DtTeachers", "DtVersion" }, School.Tables(school.Uploads().Single()));
                // -live first refreshes the pupil list and today's lesson attendance, then runs live.
                int updater = log.IndexOf("Creating Attendance Lessons...");
                Assert.Equal(arguments[0] == "-live", updater >= 0 && updater < log.IndexOf("Running Live..."));
            }
        }

        [Theory]
        [InlineData("-pupilphotos", "123_4567_1001-1001.jpg")]
        [InlineData("-staffphotos", "123_4567_2001-2001.jpg")]
        public void PhotosArriveAndThePhotosFolderIsEmptied(string job, string stored)
        {
            using (School school = new School())
            {
                school.Start(job);

                Assert.Equal(new[] { stored }, Directory.GetFiles(Path.Combine(school.Frog, "photos")).Select(Path.GetFileName));
                // The first two bytes are the JPEG start-of-image marker.
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(Path.Combine(school.Frog, "photos", stored)).Take(2));
                Assert.Empty(Directory.GetFiles(Path.Combine(school.Install, "Photos")));
            }
        }

        [Theory]
        [InlineData("-attendance")]
        [InlineData("-fullhsx")]
        public void HistoricalAttendanceNeedsTheLicence(string job)
        {
            using (School school = new School())
            {
                // The config is read first to show that a refused job leaves it unchanged.
                string config = File.ReadAllText(Path.Combine(school.Install, "config.xml"));
                string log = school.Start(job);

                Assert.Contains("Running Historical Lesson Attendance...", log);
                Assert.Contains("Running Historical Reg Attendance...", log);
                // Splitting on the phrase gives one more piece than there are occurrences: one for
                // lesson attendance and one for registration.
                Assert.Equal(2, log.Split(new[] { "Licence Required" }, StringSplitOptions.None).Length - 1);
                Assert.Empty(school.Uploads());
                Assert.Equal(config, File.ReadAllText(Path.Combine(school.Install, "config.xml")));
            }
        }

        /// <summary>
        /// Each window reads "kind from to". For example, "-alfull -ay 1" means lesson attendance
        /// from this academic year's start moved back one year up to this year's start, while "-ay
        /// 0" gives this year's start to next year's start even when -to is also given.
        /// </summary>
        [Theory]
        [InlineData("-arfull -from 2024-01-05 -to 2024-03-31", "Reg 2024-01-05 2024-03-31")]
        [InlineData("-alfull -ay 1", "Lesson ay-1 ay0")]
        [InlineData("-afull -ay 2 -to 2024-03-31", "Reg ay-2 2024-03-31|Lesson ay-2 2024-03-31")]
        [InlineData("-afull -to 2024-03-31 -ay 0", "Reg ay0 ay+1|Lesson ay0 ay+1")]
        public void FullAttendanceTakesItsDateWindowAndNeedsTheLicence(string arguments, string windows)
        {
            DateTime start = WelsaNo.School.Get().AcademicYearStart();
            using (School school = new School())
            {
                string log = school.Start(arguments.Split(' '));

                // Turns each expected window into dates with Day, in the log's short-date format.
                string expected = string.Join("|", windows.Split('|').Select(w => w.Split(' ')).Select(w => w[0] + " " + Day(w[1], start) + " " + Day(w[2], start)));
                // Only one of capture groups 1 and 2 matches for each block, so joining them gives
                // "Reg" or "Lesson".
                string seen = string.Join("|", Regex.Matches(log, @"Running (?:Full Historical (Reg)|Historical (Lesson)) Attendance\.\.\.\n.*From: (.*)\n.*To: (.*)\n").Cast<Match>()
                    .Select(m => m.Groups[1].Value + m.Groups[2].Value + " " + m.Groups[3].Value + " " + m.Groups[4].Value));
                Assert.Equal(expected, seen);
                Assert.Contains("Licence Required", log);
                Assert.Empty(school.Uploads());
            }
        }

        /// <summary>"ay&lt;n&gt;": 1 September of this academic year moved by n years; else a date.</summary>
        private static string Day(string text, DateTime academicYearStart)
        {
            // int.Parse accepts "-1" and "+1", so "ay-1" is the start a year earlier and "ay0" is
            // the start itself. The short date follows the current culture, as the log does.
            DateTime day = text.StartsWith("ay") ? academicYearStart.AddYears(int.Parse(text.Substring(2), CultureInfo.InvariantCulture))
                : DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            return day.ToShortDateString();
        }

        [Fact]
        public void BehaviourUploadsTheNegativeBehaviourOnly()
        {
            using (School school = new School())
            {
                school.Start("-behaviour");
                XElement upload = school.Uploads().Single();

                // Behaviour uploads use throwno 100, and results uploads use 300 below.
                Assert.Contains("\"throwno\": \"100\"", school.Meta(0));
                Assert.Equal(new[] { "DtBehaviour", "DtInfo", "DtVersion" }, School.Tables(upload));
                Assert.Equal(new[] { Ref + "402#1003#0 " + Ref + "1003 " + Ref + "2002", Ref + "402#1002#0 " + Ref + "1002 " + Ref + "2002" },
                    upload.Elements("DtBehaviour").Select(b => b.Element("BehaviourID").Value + " " + b.Element("StudentID").Value + " " + b.Element("StaffID").Value));
            }
        }

        [Fact]
        public void ResultsUploadsThePupilsAndSkipsTheLicensedAssessment()
        {
            using (School school = new School())
            {
                string log = school.Start("-results");

                Assert.Contains("Parental Engagement: False", log);
                Assert.Contains("\"throwno\": \"300\"", school.Meta(0));
                Assert.Equal(new[] { "DtInfo", "DtPupils", "DtVersion" }, School.Tables(school.Uploads().Single()));
            }
        }

        [Fact]
        public void PupilReportsArriveAreAnsweredInReportsTxtAndAreRemoved()
        {
            using (School school = new School())
            {
                string reports = Path.Combine(school.Install, "PupilReports");
                File.WriteAllText(Path.Combine(reports, "1001.xml"), "<Report>Good term</Report>");
                // A report whose name is not a pupil id is not sent, but it is still removed from
                // the folder.
                File.WriteAllText(Path.Combine(reports, "notes.xml"), "<Report />");
                school.Start("-reports");

                Assert.Equal(new[] { "123_4567_1001-1001.xml" }, Directory.GetFiles(Path.Combine(school.Frog, "reports")).Select(Path.GetFileName));
                Assert.Equal("<Report>Good term</Report>", File.ReadAllText(Path.Combine(school.Frog, "reports", "123_4567_1001-1001.xml")));
                Assert.StartsWith("OK report 1001.xml for 123/4567/1001", File.ReadAllText(Path.Combine(school.Install, "reports.txt")));
                Assert.Empty(Directory.GetFiles(reports));
            }
        }

        [Theory]
        [InlineData("-debug")]
        [InlineData("-debugfull")]
        public void DebugWritesEachGroupsReportAndUploadsNothing(string job)
        {
            using (School school = new School())
            {
                school.Start(job);
                string debug = File.ReadAllText(Path.Combine(school.Install, "debug.txt"));

                Assert.Contains("### debugging PUPILS\nExtracting Pupils: Business Objects\nTotal: 2\n", debug);
                Assert.Contains("0:: 2001: Green, Dee\n1:: 2003: Black, Fay\n", debug);
                Assert.Contains("### debugging ADDRESSES", debug);
                Assert.Empty(school.Uploads());
            }
        }

        [Fact]
        public void AnotherConfigAndASwappedConnectIniAreUsedAndTheConnectIniIsRestored()
        {
            using (School school = new School())
            {
                // A second database and a connect file naming another server, so the upload can
                // show which one was used.
                school.WriteData("Other", "Other School");
                File.WriteAllText(Path.Combine(school.Sims, "other connect.ini"), "ServerName=backup\r\nDatabaseName=Other\r\n");
                string connect = File.ReadAllText(Path.Combine(school.Sims, "connect.ini")), config = File.ReadAllText(Path.Combine(school.Install, "config.xml"));
                File.Copy(Path.Combine(school.Install, "config.xml"), Path.Combine(school.Install, "other.xml"));
                school.Config(c => c.Element("SaveThrowFile").Value = "True", "other.xml");
                school.Start("-frogconfig", "other.xml", "-simsconnect", "other connect.ini", "-behaviour");
                XElement upload = school.Uploads().Single();

                Assert.Equal("Other School", School.Column(upload, "DtInfo", "School_Name").Single());
                Assert.Equal("backup Other", School.Column(upload, "DtVersion", "ServerName").Single() + " " + School.Column(upload, "DtVersion", "DatabaseName").Single());
                // The swapped connect.ini is put back exactly as it was.
                Assert.Equal(connect, File.ReadAllText(Path.Combine(school.Sims, "connect.ini")));
                // The run read other.xml (the throw file is kept) and wrote its settings back there.
                Assert.True(File.Exists(Path.Combine(school.Install, "throw.xml")));
                Assert.Equal(config, File.ReadAllText(Path.Combine(school.Install, "config.xml")));
                Assert.NotEqual("", XElement.Load(Path.Combine(school.Install, "other.xml")).Element("AttendanceFrom").Value.Trim());
            }
        }

        [Fact]
        public void AConnectIniThatCannotBeSwappedIsLoggedAndTheJobRunsOnTheCurrentOne()
        {
            using (School school = new School())
            {
                string log = school.Start("-simsconnect", "missing.ini", "-behaviour");

                Assert.Contains("missing.ini", log);
                Assert.Contains("Finished", log);
                Assert.Equal("Test School", School.Column(school.Uploads().Single(), "DtInfo", "School_Name").Single());
            }
        }

        [Fact]
        public void AWrongSIMSPasswordOrAnOldFrogServerRunsNoJob()
        {
            // One school whose config has the wrong password, and one whose server reports version
            // 90010.
            using (School wrongPassword = new School(), oldServer = new School(90010))
            {
                wrongPassword.Password("wrong");
                string log = wrongPassword.Start("-behaviour");
                Assert.Contains("Password Error", log);
                // No "RUNNING" line means no job started.
                Assert.DoesNotContain("RUNNING", log);
                Assert.Empty(wrongPassword.Uploads());

                log = oldServer.Start();
                Assert.Contains("Login Successful", log);
                Assert.Contains("Frog Version is not valid for this Extractor:", log);
                Assert.Contains("Frog Server Version: 90010", log);
                Assert.DoesNotContain("RUNNING", log);
                Assert.Empty(oldServer.Uploads());
            }
        }

        [Fact]
        public void MergedSchoolsSendMergeIdsForPupilsAndForStaffOfEitherKind()
        {
            using (School school = new School())
            {
                school.Groups("NoneTeachingStaff", "NegativeBehaviour");
                // Merge and MergeMaster switch pupil and staff ids to merge ids, as the Ref
                // columns below show.
                school.Config(c => { c.Element("Merge").Value = "True"; c.Element("MergeMaster").Value = "True"; });
                school.Start();
                XElement upload = school.Uploads().Single();

                // The metadata must contain the two merge flags on adjacent lines in this exact
                // layout.
                Assert.Contains("\"merge\": \"1\",\n \"merge_master\": \"1\"", school.Meta(0));
                Assert.Equal(new[] { "A123Smith", "B456Jones" }, School.Column(upload, "DtPupils", "Ref"));
                Assert.Equal(new[] { Ref + "CD654321A" }, School.Column(upload, "DtStaff", "Ref"));
                // The incident was recorded by a member of the support staff; the pupil who has left
                // has no merge id, so only the other pupil's row is sent.
                Assert.Equal(new[] { "B456Jones " + Ref + "CD654321A" }, upload.Elements("DtBehaviour").Select(b => b.Element("StudentID").Value + " " + b.Element("StaffID").Value));
            }
        }
    }

    /// <summary>The SIMS groups in this process, logged in to a school's SIMS folder, with its install
    /// folder as the working folder (the log and throw.xml go there). LanvaRa and the extractor's settings
    /// are process-wide, so these tests run on their own.</summary>
    public sealed class ExtractorProcess : IDisposable
    {
        /// <summary>
        /// No server is started for this school (version 0); the in-process tests upload nothing.
        /// </summary>
        internal readonly School School = new School(0);
        private readonly string systemRoot = Environment.GetEnvironmentVariable("SystemRoot"), folder = Directory.GetCurrentDirectory();

        public ExtractorProcess()
        {
            // The check is made only on Mono.
            if (Type.GetType("Mono.Runtime") != null && Environment.GetEnvironmentVariable("MONO_IOMAP") != "all")
                throw new InvalidOperationException("LanvaRa builds paths with backslashes: run the tests with MONO_IOMAP=all");
            Environment.SetEnvironmentVariable("SystemRoot", Path.Combine(School.Folder, "windows"));
            Directory.SetCurrentDirectory(School.Install);
            LanvaRa.Global.Get().SIMSUser.Username = "admin";
            LanvaRa.Global.Get().SIMSUser.Password = "secret";
            LanvaRa.Global.Get().GetSIMSIni();
            // If login fails, the assertion message shows LanvaRa's error.
            Assert.True(LanvaRa.Login.Get().LogInUser(), LanvaRa.Login.Get().ErrorMessage);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(folder);
            Environment.SetEnvironmentVariable("SystemRoot", systemRoot);
            School.Dispose();
        }
    }

    [CollectionDefinition("Extractor in-process", DisableParallelization = true)]
    public class ExtractorProcessCollection : ICollectionFixture<ExtractorProcess>
    {
    }

    /// <summary>What the jobs rest on: the licensed groups (behind the licence check, called directly),
    /// their date windows and merge ids, the report column check, and the chunked upload.</summary>
    [Collection("Extractor in-process")]
    public class ExtractorGroupTests
    {
        private const string Ref = "123/4567/";
        private readonly MISExtractor.Global settings = MISExtractor.Global.Get();
        private readonly ExtractorProcess process;

        /// <summary>
        /// Resets the shared settings and the process-wide lists for every test, because groups
        /// fill and read these lists and otherwise one test's rows would leak into the next.
        /// </summary>
        public ExtractorGroupTests(ExtractorProcess process)
        {
            this.process = process;
            settings.MISApplication = WelsaNo.MIS.MISGeneric.Get().GetApplication(WelsaNo.MIS.MISApplications.SIMS);
            settings.Merge = settings.UseSSL = settings.BypassProxy = settings.IsHistoricalAttendance = false;
            settings.YearLimit = "";
            SIMSExtractorLibrary.Global groups = SIMSExtractorLibrary.Global.Get();
            groups.PupilsList = new List<LanvaRa.Contacts.Pupil>();
            groups.YearGroupsList = new List<SIMSExtractorLibrary.Classes.YearGroup>();
            groups.YearGroupMembersList = new List<SIMSExtractorLibrary.Classes.YearGroupMember>();
            groups.TeachersList = new List<LanvaRa.Contacts.TeachingStaff>();
            groups.PupilMergeIds = new System.Collections.Hashtable();
            groups.TeacherMergeIds = new System.Collections.Hashtable();
            groups.AspectsList = new List<string>();
            groups.TemplateAspectIds = new List<string>();
        }

        /// <summary>The rows the groups write through the extractor's XML writer.</summary>
        private XElement Write(Action groups)
        {
            // The writer is closed in finally, so the throw file is complete even if a group
            // throws; it is then read back from the install folder, which is the working folder.
            settings.OpenXMLTextWriter();
            try { groups(); }
            finally { settings.CloseXMLTextWriter(); }
            return XElement.Load(Path.GetFullPath(settings.ThrowXMLFilename));
        }

        private static string[] Rows(XElement upload, string table, params string[] columns)
        {
            // Joins the chosen columns of each row with spaces; a missing column adds an empty
            // string.
            return upload.Elements(table).Select(row => string.Join(" ", columns.Select(c => (string)row.Element(c)))).ToArray();
        }

        [Fact]
        public void LessonAndRegistrationAttendanceWriteTheMarksOfTheirWindow()
        {
            XElement rows = Write(() =>
            {
                // SIMSPupils fills PupilsList, which the later part of this test edits before the
                // attendance groups run again.
                new SIMSPupils().RunLive();
                new SIMSAttendanceLessons().RunLive(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));
                new SIMSAttendanceReg().RunLive(new DateTime(2024, 1, 1), new DateTime(2024, 3, 31));
            });

            Assert.Equal(new[] { Ref + "1001 47" }, Rows(rows, "DtAttendanceLessons", "StudentID", "Mark"));
            Assert.Equal(new[] { Ref + "1002 02/01/2024 00:00:00 PM 73", Ref + "1001 04/03/2024 00:00:00 AM 47" }, Rows(rows, "DtAttendanceReg", "StudentID", "Date", "AMPM", "Mark"));

            // Surnames that are empty or do not start with A to Z still have their marks written.
            SIMSExtractorLibrary.Global.Get().PupilsList[0].LegalSurname = "Ó Briain";
            SIMSExtractorLibrary.Global.Get().PupilsList[1].LegalSurname = "";
            rows = Write(() =>
            {
                new SIMSAttendanceLessons().RunLive(new DateTime(2024, 1, 1), new DateTime(2024, 3, 31));
                new SIMSAttendanceReg().RunLive(new DateTime(2024, 1, 1), new DateTime(2024, 3, 31));
            });
            Assert.Equal(new[] { Ref + "1001", Ref + "1002" }, Rows(rows, "DtAttendanceLessons", "StudentID").OrderBy(r => r));
            Assert.Equal(new[] { Ref + "1001", Ref + "1002" }, Rows(rows, "DtAttendanceReg", "StudentID").OrderBy(r => r));
        }

        [Fact]
        public void HistoricalAttendanceStepsBackSixtyDaysAtATimeUntilItReachesItsStart()
        {
            // Traced with the values below: lesson "from" 2024-03-10 minus 60 days, with February
            // 2024 having 29 days, gives a window of 2024-01-10 to 2024-03-10. Registration's
            // 2024-01-31 gives 2023-12-02 to 2024-01-31.
            settings.IsHistoricalAttendance = true;
            settings.AttendanceLesStart = settings.AttendanceRegStart = new DateTime(2023, 9, 1);
            settings.AttendanceLesFrom = new DateTime(2024, 3, 10);
            settings.AttendanceRegFrom = new DateTime(2024, 1, 31);
            settings.AttendanceLesTo = settings.AttendanceRegTo = new DateTime(2024, 3, 20);
            XElement rows = Write(() => { new SIMSPupils().RunLive(); new SIMSAttendanceLessons().RunLive(); new SIMSAttendanceReg().RunLive(); });

            Assert.Equal(new[] { new DateTime(2024, 1, 10), new DateTime(2024, 3, 10) }, new[] { settings.AttendanceLesFromNew, settings.AttendanceLesToNew });
            Assert.Equal(new[] { new DateTime(2023, 12, 2), new DateTime(2024, 1, 31) }, new[] { settings.AttendanceRegFromNew, settings.AttendanceRegToNew });
            Assert.Equal(new[] { Ref + "1001" }, Rows(rows, "DtAttendanceLessons", "StudentID"));
            Assert.Equal(new[] { Ref + "1002" }, Rows(rows, "DtAttendanceReg", "StudentID"));

            // Once "to" is not after the start, the window is kept and the last 14 days are extracted.
            settings.AttendanceLesTo = new DateTime(2023, 8, 31);
            rows = Write(() => new SIMSAttendanceLessons().RunLive());
            Assert.Equal(new[] { new DateTime(2023, 8, 31), new DateTime(2024, 3, 10) }, new[] { settings.AttendanceLesFromNew, settings.AttendanceLesToNew });
            Assert.Empty(rows.Elements("DtAttendanceLessons"));
        }

        [Fact]
        public void PositiveBehaviourAndSenNeedsAreWrittenWithMergeIdsWhenMerging()
        {
            // Without merging, every id carries the Ref prefix.
            XElement rows = Write(() => { new SIMSPositiveBehaviour().RunLive(); new SIMSSenNeeds().RunLive(); });
            Assert.Equal(new[] { Ref + "401#1003#1 " + Ref + "1003 " + Ref + "2001 1", Ref + "401#1001#1 " + Ref + "1001 " + Ref + "2001 1" },
                Rows(rows, "DtBehaviour", "BehaviourID", "StudentID", "StaffID", "Positive"));
            Assert.Equal(new[] { Ref + "702 " + Ref + "1003 MLD", Ref + "701 " + Ref + "1002 SPLD" }, Rows(rows, "DtSenNeeds", "Ref", "StudentId", "TypeCode"));

            // The pupil who has left has no merge id: the rows after theirs are still written.
            settings.Merge = true;
            // Pupils and teachers run first to fill the merge-id tables that the later groups look
            // ids up in.
            rows = Write(() => { new SIMSPupils().RunLive(); new SIMSTeachers().RunLive(); new SIMSPositiveBehaviour().RunLive(); new SIMSSenNeeds().RunLive(); });
            Assert.Equal(new[] { "A123Smith " + Ref + "AB123456C" }, Rows(rows, "DtBehaviour", "StudentID", "StaffID"));
            Assert.Equal(new[] { "B456Jones" }, Rows(rows, "DtSenNeeds", "StudentId"));

            // So is a year group member without a merge id.
            SIMSExtractorLibrary.Global.Get().PupilMergeIds.Remove("1001");
            rows = Write(() => new SIMSMembers().RunLive());
            Assert.Equal(new[] { Ref + "Year 7 B456Jones" }, Rows(rows, "DtMembers", "BaseGroupID", "Ref"));
        }

        [Fact]
        public void AssessmentSendsAspectsLinkedToATemplateOrMarkedForFrogAndTheirResults()
        {
            XElement rows = Write(() =>
            {
                new SIMSPupils().RunLive();
                new SIMSTemplates().RunLive();
                new SIMSTALink().RunLive();
                new SIMSAspect().RunLive();
                new SIMSResults().RunLive();
                new SIMSResultSets().RunLive();
            });

            Assert.Equal(new[] { Ref + "41 " + Ref + "77" }, Rows(rows, "DtTALink", "TemplateId", "AspectId"));
            Assert.Equal(new[] { Ref + "77", Ref + "78" }, Rows(rows, "DtAspects", "ID"));
            Assert.Equal(new[] { Ref + "1001 " + Ref + "77 6b", Ref + "1002 " + Ref + "78 3" }, Rows(rows, "DtResults", "StudentId", "AspectId", "Value"));
            Assert.Equal(new[] { Ref + "21 Autumn" }, Rows(rows, "DtResultSets", "Id", "Name"));

            // A first pupil outside the year limit, or without a merge id, is skipped; the next still gets results.
            settings.YearLimit = "7";
            SIMSExtractorLibrary.Global.Get().PupilsList[0].Year = "Year 8";
            Assert.Equal(new[] { Ref + "1002 " + Ref + "78 3" }, Rows(Write(() => new SIMSResults().RunLive()), "DtResults", "StudentId", "AspectId", "Value"));
            settings.YearLimit = "";
            settings.Merge = true;
            // Gives pupil 1002 a merge id so that its result is sent under that id.
            SIMSExtractorLibrary.Global.Get().PupilMergeIds["1002"] = "B456Jones";
            Assert.Equal(new[] { "B456Jones" }, Rows(Write(() => new SIMSResults().RunLive()), "DtResults", "StudentId"));
        }

        [Fact]
        public void AReportTestPassesWithTheReportsColumnsAndFailsWithoutOne()
        {
            // Each RunTest returns 1 row for this data.
            settings.UseAttendanceSummaryCode = false;
            Assert.Equal(1, new SIMSAttendanceSummary().RunTest());
            Assert.Equal(1, new SIMSAspect().RunTest());

            // A report short of a column, as for a user without the permissions, fails its test.
            string data = Path.Combine(process.School.Sims, "School.xml"), saved = File.ReadAllText(data);
            try
            {
                // Dropping this element from the data leaves the rooms report one column short.
                File.WriteAllText(data, saved.Replace("<Name>Maths 1</Name>", ""));
                Assert.Throws<SIMSExtractorLibrary.SIMSExceptions.MissingPermissions>(() => new SIMSRooms().RunTest());
            }
            finally
            {
                // The data file is shared by the whole collection, so it is restored even when the
                // assertion fails.
                File.WriteAllText(data, saved);
            }
        }

        [Fact]
        public void AnUploadGoesInPartsInOrderAndIsResentFromThePartTheServerAsksFor()
        {
            // 8000 elements of 26 characters each, 208000 in all, which the thrower sends as three
            // parts labelled "1a3" to "3a3".
            string data = string.Concat(Enumerable.Range(0, 8000).Select(i => "<DtPupils>" + i.ToString("D5") + "</DtPupils>"));

            List<Dictionary<string, string>> parts = new List<Dictionary<string, string>>();
            // The server asks for part 1 again the first time part 2 arrives, so the thrower
            // starts over from part 1. The last three parts put back together equal the data.
            Assert.True(Throw(data, parts, (part, count) => part == "2a3" && count == 1 ? "Part Required: 1" : "OK"));
            Assert.Equal(new[] { "1a3", "2a3", "1a3", "2a3", "3a3" }, parts.Select(p => p["PART"]));
            Assert.Equal(data, string.Concat(parts.Skip(2).Select(p => p["XMLDOC"])));

            parts.Clear();
            // An error answer to the first part stops the upload, and Success is false.
            Assert.False(Throw(data, parts, (part, count) => "ERROR: missing eid"));
            Assert.Equal(new[] { "1a3" }, parts.Select(p => p["PART"]));
        }

        /// <summary>Sends data with the extractor's thrower to a server answering each part with
        /// answer(part, times seen); each part arrives as a form with PART and XMLDOC.</summary>
        private static bool Throw(string data, List<Dictionary<string, string>> parts, Func<string, int, string> answer)
        {
            int port = School.FreePort();
            // The form is added before counting, so a count of 1 means this is the first time that
            // part has arrived.
            using (new FormServer(port, (path, form) => { parts.Add(form); return "<STATUS>" + answer(form["PART"], parts.Count(p => p["PART"] == form["PART"])) + "</STATUS>"; }))
            {
                // The thrower is found by name in the settings' assembly and driven by reflection:
                // input, target, send, then its Success property.
                Type type = typeof(MISExtractor.Global).Assembly.GetType("MISExtractor.MISDataThrower");
                object thrower = Activator.CreateInstance(type);
                type.GetMethod("StringInput").Invoke(thrower, new object[] { data });
                type.GetMethod("Target").Invoke(thrower, new object[] { "localhost:" + port });
                type.GetMethod("ThrowData").Invoke(thrower, null);
                return (bool)type.GetProperty("Success").GetValue(thrower);
            }
        }
    }
}
