/*
 * Runs the LanvaRa library against a prepared folder of data files and tools. SIMSFolder builds
 * that folder once for the collection, points the library at it through a SIMS.ini in a temporary
 * SystemRoot, and logs in as admin. The tests then read login errors, students by year, year
 * groups, documents, attendance, staff, behaviour XML, photos and the connect.ini swap through
 * LanvaRa's singletons. Those singletons and the environment variable are shared by the whole
 * process, so the SIMS collection disables parallel runs. As changes the credentials for a single
 * call and then restores admin/secret.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LanvaRa;
using LanvaRa.Contacts;
using Xunit;

namespace Tests
{
    /// <summary>A SIMS folder (the stand-in's data file, connect.ini and tools) found through
    /// %SystemRoot%\SIMS.ini, with LanvaRa logged in to it. The environment and LanvaRa's singletons are
    /// process-wide, so these tests run on their own.</summary>
    public class SIMSFolder
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so the SIMS.ini written below can
        /// already name this folder.
        /// </summary>
        public readonly string Folder = Run.NewFolder();

        public SIMSFolder()
        {
            // Under Mono the library's backslash paths resolve only with MONO_IOMAP set to all, so
            // the fixture stops at once with the reason instead of failing later on missing files.
            if (Type.GetType("Mono.Runtime") != null && Environment.GetEnvironmentVariable("MONO_IOMAP") != "all")
                throw new InvalidOperationException("LanvaRa builds paths with backslashes: run the tests with MONO_IOMAP=all");
            string windows = Run.NewFolder();
            File.WriteAllText(Path.Combine(windows, "SIMS.ini"), "[Setup]\r\nSIMSDotNetDirectory=" + Folder + "\r\n");
            // Setting SystemRoot makes the library find this SIMS.ini, whose SIMSDotNetDirectory
            // names Folder. It is set before GetSIMSIni below reads it.
            Environment.SetEnvironmentVariable("SystemRoot", windows);
            // The data files sit three levels above the test binaries, under data/sims, and are
            // copied flat into Folder beside the two report tools.
            foreach (string file in Directory.GetFiles(Path.Combine(Run.Bin, "..", "..", "..", "data", "sims")))
                File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
            foreach (string tool in new[] { "CommandReporter.exe", "CommandReportImporter.exe" })
                File.Copy(Path.Combine(Run.Bin, tool), Path.Combine(Folder, tool));

            // The credentials go into the shared SIMSUser before GetSIMSIni and LogInUser. The
            // assertion shows the login's ErrorMessage if it fails, so every test starts logged in
            // as admin.
            LanvaRa.Global.Get().SIMSUser.Username = "admin";
            LanvaRa.Global.Get().SIMSUser.Password = "secret";
            LanvaRa.Global.Get().GetSIMSIni();
            Assert.True(Login.Get().LogInUser(), Login.Get().ErrorMessage);
        }
    }

    [CollectionDefinition("SIMS", DisableParallelization = true)]
    public class SIMSCollection : ICollectionFixture<SIMSFolder>
    {
    }

    [Collection("SIMS")]
    public class LanvaRaTests
    {
        private readonly SIMSFolder sims;

        public LanvaRaTests(SIMSFolder sims)
        {
            this.sims = sims;
        }

        /// <summary>
        /// Sets the shared username and password for one call and restores admin/secret in finally,
        /// even when the call throws. This way a failing check cannot leave later tests with the
        /// wrong credentials.
        /// </summary>
        private static T As<T>(string username, string password, Func<T> call)
        {
            LanvaRa.Global.Get().SIMSUser.Username = username;
            LanvaRa.Global.Get().SIMSUser.Password = password;
            try { return call(); }
            finally { LanvaRa.Global.Get().SIMSUser.Username = "admin"; LanvaRa.Global.Get().SIMSUser.Password = "secret"; }
        }

        [Fact]
        public void LogInUserChecksTheUserAndPasswordAndLogsWhyItFailed()
        {
            // Each failed login leaves its reason in ErrorMessage, which is read before the next
            // login runs.
            Assert.False(As("admin", "wrong", () => Login.Get().LogInUser()));
            Assert.Contains("Password Error", Login.Get().ErrorMessage);
            Assert.False(As("nobody", "secret", () => Login.Get().LogInUser()));
            Assert.Contains("not a valid SIMS User", Login.Get().ErrorMessage);

            // After the failures, a plain login as admin must succeed again, and the school's
            // reference and name are then read from the data.
            Assert.True(Login.Get().LogInUser());
            Assert.Equal("123/4567/", WelsaNo.School.Get().SchoolReference());
            Assert.Equal("Test School", WelsaNo.School.Get().SchoolName);
        }

        [Fact]
        public void StudentsByYearMatchAnyCaseAndAllGivesEveryPupilOnRoll()
        {
            // Year codes match regardless of case, so y7 finds the Y7 pupils, while Y8 exists as a
            // year group but has no pupils in the data.
            Assert.Equal(new[] { "Ann", "Ben" }, F.Students().GetByYear("y7").Select(s => s.Forename));
            // "all" is what the documents program asks for when no -year is given.
            Assert.Equal(new[] { "Ann", "Ben" }, F.Students().GetByYear("all").Select(s => s.Forename));
            Assert.Empty(F.Students().GetByYear("Y8"));
        }

        [Fact]
        public void YearGroupsComeFromTheDtYearsReportOnlyForAValidUser()
        {
            // Each year group is formatted as id, code and name, in the order the report returns
            // them.
            Assert.Equal(new[] { "7 Y7 Year 7", "8 Y8 Year 8" }, F.Groups().Years().GetAll().Select(y => y.Id + " " + y.Code + " " + y.Name));
            // With a wrong password the report yields an empty list rather than throwing.
            Assert.Empty(As("admin", "wrong", () => F.Groups().Years().GetAll()));
        }

        [Fact]
        public void DocumentsOfATypeArePublicOrUnsetAndRecentAndSaveTheirStoredFile()
        {
            Assert.Equal(new[] { "1 REP Reports", "2 LET Letters" }, F.Documents().Types().GetAll().Select(t => t.Id + " " + t.Code + " " + t.Name));
            // Type 1 is the REP Reports type from the list above, and Ann is picked as pupil 1001
            // from year 7.
            LanvaRa.Documents.Type reports = F.Documents().Types().GetById(1);
            Student ann = F.Students().GetByYear("Y7").Single(s => s.Id == 1001);
            DateTime from = new DateTime(2024, 1, 1);

            // Passing false gives one document. Passing true adds the document with no status
            // after it, in that order.
            Assert.Equal(new[] { "spring report.txt" }, F.Documents().Populate(ann, reports, from, false).Select(d => d.FileName));
            List<Document> documents = F.Documents().Populate(ann, reports, from, true);
            Assert.Equal(new[] { "spring report.txt", "no status.txt" }, documents.Select(d => d.FileName));

            // The expected path is the folder plus the file name, so the trailing slash is added
            // here. The saved text shows that the stored content itself was written.
            string folder = Run.NewFolder() + "/";
            string saved = F.Documents().Save(documents[0], folder);
            Assert.Equal(folder + "spring report.txt", saved);
            Assert.Equal("Report for Ann, spring term", File.ReadAllText(saved));
        }

        [Fact]
        public void PupilsAttendanceIsTheirMarksInTheRangeAndStaffSplitIntoTeachersAndSupport()
        {
            // Pupils are built from the rows of the Pupils report and passed in, so attendance is
            // read only for those pupils.
            List<Pupil> pupils = LanvaRa.Global.Get().RunReport("Pupils").Select(row => Pupils.Get().GetPupilFromArray(row)).ToList();
            DateTime day = new DateTime(2024, 3, 4);

            // For a single day, each lesson mark comes with a pupil reference made of the school
            // reference and pupil id, then the mark and the class name.
            List<LanvaRa.Attendance.AttendanceLesson> lessons = Pupils.Get().GetLessonAttendance(day, day, pupils);
            Assert.Equal(new[] { "123/4567/1001 / 7A/Ma1", "123/4567/1002 N 7A/Ma1" }, lessons.Select(l => l.PupilReference + " " + l.Mark + " " + l.ClassName));
            // A week-long range that starts on that day yields exactly one AM and one PM
            // registration mark from the data.
            Assert.Equal(new[] { "AM /", "PM I" }, Pupils.Get().GetRegistrationAttendance(day, day.AddDays(6), pupils).Select(r => r.AMPM + " " + r.Mark));

            // AllStaff lists both employees, and the teaching and non-teaching lists split them,
            // each with its NI number.
            Assert.Equal(new[] { "Green", "White" }, Employees.Get().AllStaff().Select(s => s.Surname));
            Assert.Equal(new[] { "Green AB123456C" }, Employees.Get().TeachingStaff().Select(s => s.Surname + " " + s.NINumber));
            Assert.Equal(new[] { "White CD654321A" }, Employees.Get().NoneTeachingStaff().Select(s => s.Surname + " " + s.NINumber));
        }

        [Fact]
        public void BehaviourAndLessonXmlParsesWithAmpersandsAndKeepsTheLessonDate()
        {
            List<Pupil> pupils = LanvaRa.Global.Get().RunReport("Pupils").Select(row => Pupils.Get().GetPupilFromArray(row)).ToList();
            DateTime day = new DateTime(2024, 3, 5);
            // Every GetXml fragment from positive behaviour, negative behaviour and lesson
            // attendance is wrapped in one root and parsed. Parsing fails if any text with & or <
            // was written unescaped.
            XElement xml = XElement.Parse("<x>" + string.Concat(LanvaRa.Global.Get().PositiveBehaviour(day, day).SelectMany(b => b.GetXml())
                .Concat(LanvaRa.Global.Get().NegativeBehaviour(day, day).SelectMany(b => b.GetXml()))
                .Concat(Pupils.Get().GetLessonAttendance(day, day, pupils).SelectMany(l => l.GetXml()))) + "</x>");

            // The values read back are decoded, so they must equal the source text, ampersands and
            // angle brackets included.
            Assert.Equal(new[] { "D&T", "Cut & glued a bridge" }, new[] { "lpb_location", "lpb_description" }.Select(n => (string)xml.Element("posbeh").Element(n)));
            Assert.Equal(new[] { "Art & Design", "Pushed in <twice>" }, new[] { "lnb_location", "lnb_description" }.Select(n => (string)xml.Element("negbeh").Element(n)));
            Assert.Equal("7A/D&T", (string)xml.Element("attles").Element("lla_group_name"));
            // The lesson's start and end must keep the requested day with their own times, not a
            // default date.
            Assert.Equal(new DateTime(2024, 3, 5, 9, 0, 0), DateTime.Parse((string)xml.Element("attles").Element("lla_start_date")));
            Assert.Equal(new DateTime(2024, 3, 5, 10, 0, 0), DateTime.Parse((string)xml.Element("attles").Element("lla_end_date")));
        }

        [Fact]
        public void PhotosOfPupilsAndStaffWhoHaveOneAreWrittenAsPhotosIdJpg()
        {
            // Photos land in a Photos folder under the current directory, so the test switches
            // into a fresh folder and restores the old one in finally.
            string folder = Run.NewFolder(), current = Directory.GetCurrentDirectory();
            Directory.CreateDirectory(Path.Combine(folder, "Photos"));
            List<string> pupils, staff;
            Directory.SetCurrentDirectory(folder);
            try
            {
                pupils = new LanvaRa.Photos.Photos().GetPupilPhotos();
                staff = new LanvaRa.Photos.Photos().GetStaffPhotos();
            }
            finally { Directory.SetCurrentDirectory(current); }

            // Only pupils 1001 and 1003 and staff member 2001 have photos, and each file is named
            // by id with .jpg.
            Assert.Equal(new[] { "1001.jpg", "1003.jpg" }, pupils);
            Assert.Equal(new[] { "2001.jpg" }, staff);
            Assert.Equal(new[] { "1001.jpg", "1003.jpg", "2001.jpg" }, Directory.GetFiles(Path.Combine(folder, "Photos")).Select(Path.GetFileName).OrderBy(n => n));
            // The first two bytes FF D8 show that JPEG data was written.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(Path.Combine(folder, "Photos", "2001.jpg")).Take(2));
        }

        [Fact]
        public void AConnectIniSwapIsReadAndCleanConnectIniRestoresTheOriginal()
        {
            LanvaRa.Global global = LanvaRa.Global.Get();
            // The original connect.ini text is kept so it can be compared after cleaning.
            string connect = Path.Combine(sims.Folder, "connect.ini"), original = File.ReadAllText(connect);
            // Before any swap there is nothing to clean, so CleanConnectIni returns false.
            bool cleanedBeforeSwap = global.CleanConnectIni();
            // Reading another connect.ini makes its server and database the active ones.
            global.GetSIMSIni("other connect.ini");
            string swapped = global.SIMSServer.ServerName + " " + global.SIMSServer.DatabaseName;
            // Cleaning after a swap returns true and puts the original connect.ini content back.
            bool cleaned = global.CleanConnectIni();
            string restored = File.ReadAllText(connect);
            // GetSIMSIni without an argument reloads the default settings so that later tests see
            // localhost and Test again. The asserts come only after this reload, so a failing
            // assert cannot leave the swap in place.
            global.GetSIMSIni();

            Assert.False(cleanedBeforeSwap);
            Assert.Equal("backup Other", swapped);
            Assert.True(cleaned);
            Assert.Equal(original, restored);
            Assert.Equal(sims.Folder, global.SIMSServer.InstallPath);
            Assert.Equal("localhost Test", global.SIMSServer.ServerName + " " + global.SIMSServer.DatabaseName);
        }
    }
}
