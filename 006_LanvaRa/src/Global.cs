/*
 * Central shared state and helpers for working with a SIMS installation: it finds the install
 * folder from SIMS.ini under the Windows folder, reads the server and database from connect.ini,
 * and holds the credentials the report tools need. Reports are imported with CommandReportImporter
 * and run with CommandReporter, whose XML output is flattened into string arrays. The ini reading
 * must therefore have set InstallPath, and the SIMSUser credentials must be filled, before either
 * tool is started. Behaviour and attendance data are read through the SIMS process classes and can
 * be wrapped as XML tag arrays, and progress text goes out through the DebugMessage event.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

using SIMS.Entities;
using SIMS.Processes;
using LanvaRa.Attendance;

namespace LanvaRa
{
    public class Global
    {
        #region Variables
        public delegate void DebugMessageHandler(string message, bool newLine);
        /// <summary>
        /// Raised by WriteDebugMessage with the text and whether the listener should end the line;
        /// when nothing is subscribed the message is simply dropped.
        /// </summary>
        public event DebugMessageHandler DebugMessage;

        public Image malePhoto;
        public Image femalePhoto;

        /// <summary>
        /// Starts as an empty Exception rather than null, so a non-null Error on its own does not
        /// show that anything failed.
        /// </summary>
        private Exception error = new Exception();
        /// <summary>
        /// Filled in piecemeal: InstallPath by ReadSIMSIni, ServerName and DatabaseName by
        /// ReadConnectIni; both command-line tools are started from InstallPath.
        /// </summary>
        private SIMSServer simsServer = new SIMSServer();
        /// <summary>
        /// Supplies the username and password passed to both report tools; nothing in this class
        /// assigns them, so callers must set them before InstallReport or RunReport.
        /// </summary>
        private SIMSUser simsUser = new SIMSUser();

        public List<int> maleList = new List<int>();
        public List<int> femaleList = new List<int>();

        /// <summary>
        /// Backing field for the single instance created on demand by Get; the constructor is
        /// private, so every caller shares this one object and its settings.
        /// </summary>
        private static Global global;

        #endregion

        private Global()
        {
        }

        public static Global Get()
        {
            // Creates the instance on the first call only; every later call returns the same
            // object, including its loaded server settings and credentials.
            if (global == null)
            {
                global = new Global();
            }

            return global;
        }

        #region Accessors
        public Exception Error
        {
            get { return error; }
            set { error = value; }
        }

        public SIMSServer SIMSServer
        {
            get { return simsServer; }
            set { simsServer = value; }
        }

        public SIMSUser SIMSUser
        {
            get { return simsUser; }
            set { simsUser = value; }
        }

        public void WriteDebugMessage(string message)
        {
            WriteDebugMessage(message, true);
        }

        /// <summary>
        /// Forwards to the event on the shared instance, which is this same object because Global
        /// can only be built through Get.
        /// </summary>
        public void WriteDebugMessage(string message, bool newLine)
        {
            if (Get().DebugMessage != null)
            {
                Get().DebugMessage(message, newLine);
            }
        }

        #endregion

        #region Ini files
        /// <summary>
        /// Reads %SystemRoot%\SIMS.ini, e.g. C:\Windows\SIMS.ini when SystemRoot is C:\Windows,
        /// then connect.ini without swapping it, because an empty name means no swap.
        /// </summary>
        public void GetSIMSIni()
        {
            ReadSIMSIni(System.Environment.GetEnvironmentVariable("SystemRoot") + @"\SIMS.ini", true, string.Empty);
        }

        public void GetSIMSIni(string simsConnectIni)
        {
            ReadSIMSIni(System.Environment.GetEnvironmentVariable("SystemRoot") + @"\SIMS.ini", true, simsConnectIni);
        }

        /// <summary>
        /// Lets the caller stop after finding the install folder, skipping connect.ini and any swap
        /// when readConnectIni is false.
        /// </summary>
        public void GetSIMSIni(bool readConnectIni)
        {
            ReadSIMSIni(System.Environment.GetEnvironmentVariable("SystemRoot") + @"\SIMS.ini", readConnectIni, string.Empty);
        }

        public void GetSIMSIni(bool readConnectIni, string simsConnectIni)
        {
            ReadSIMSIni(System.Environment.GetEnvironmentVariable("SystemRoot") + @"\SIMS.ini", readConnectIni, simsConnectIni);
        }

        /// <summary>
        /// The directory argument is opened as the ini file itself. Each line is split on '=', the
        /// key is compared case-insensitively and the value is taken untrimmed, so spaces around it
        /// stay. A later matching key line repeats the whole step and its value wins.
        /// </summary>
        public void ReadSIMSIni(string directory, bool readConnectIni, string changeConnectIniName)
        {
            TextReader textReader = new StreamReader(directory);
            string line = string.Empty;

            while ((line = textReader.ReadLine()) != null)
            {
                // Only the text between the first and second '=' is used as the value, so a value
                // containing '=' is cut short.
                string[] data = line.Split('=');

                if (data[0].ToLower() == "simsdotnetdirectory")
                {
                    simsServer.InstallPath = data[1];

                    // The swap must come before ReadConnectIni, so that the server and database
                    // are read from the newly chosen connect.ini rather than the previous one.
                    if (readConnectIni)
                    {
                        if (changeConnectIniName != string.Empty)
                            ChangeConnectFile(changeConnectIniName);
                        ReadConnectIni(simsServer.InstallPath);
                    }
                }
            }

            textReader.Close();
            textReader.Dispose();
        }

        /// <summary>
        /// Reads connect.ini from the given folder, trimming values; keys other than servername,
        /// databasename and redirect are ignored, and a repeated key overwrites the earlier value.
        /// </summary>
        public void ReadConnectIni(string directory)
        {
            TextReader textReader = new StreamReader(directory + @"\connect.ini");
            string line = string.Empty;

            while ((line = textReader.ReadLine()) != null)
            {
                string[] data = line.Split('=');

                switch (data[0].ToLower())
                {
                    // A redirect line hands parsing over to connect.ini in another directory and
                    // stops reading this file, which is closed first. A loop of redirects would
                    // recurse without end.
                    case "redirect":
                        textReader.Close();
                        ReadConnectIni(data[1].Trim());
                        return;

                    case "servername":
                        simsServer.ServerName = data[1].Trim();
                        break;

                    case "databasename":
                        simsServer.DatabaseName = data[1].Trim();
                        break;
                }
            }

            textReader.Close();
            textReader.Dispose();
        }

        /// <summary>
        /// Backs up connect.ini as "original connect.ini", then copies the named file from the
        /// install folder over connect.ini. The backup is overwritten on each call, so it holds
        /// whatever connect.ini contained just before the latest swap. Copy failures are only
        /// reported through WriteDebugMessage.
        /// </summary>
        public void ChangeConnectFile(string connectName)
        {
            try
            {
                // The backup runs first; if it throws, the swap is skipped because control jumps
                // straight to the catch.
                File.Copy(simsServer.InstallPath + "\\connect.ini", simsServer.InstallPath + "\\original connect.ini", true);
                File.Copy(simsServer.InstallPath + "\\" + connectName, simsServer.InstallPath + "\\connect.ini", true);
            }
            catch (Exception error)
            {
                WriteDebugMessage(error.Message);
            }
        }

        /// <summary>
        /// Restores connect.ini from the backup made by ChangeConnectFile and returns true; returns
        /// false after a debug message if the copy fails, for instance when no backup exists yet.
        /// </summary>
        public bool CleanConnectIni()
        {
            try
            {
                File.Copy(simsServer.InstallPath + "\\original connect.ini", simsServer.InstallPath + "\\connect.ini", true);
                return true;
            }
            catch (Exception error)
            {
                WriteDebugMessage(error.Message);
            }

            return false;
        }
        #endregion

        #region Commands
        /// <summary>
        /// Wraps a value in double quotes for a Windows command line so that the standard argument
        /// parser gives back the same text; a run of backslashes is kept as is unless a quote
        /// follows it, and null is treated as empty.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (value == null)
                value = string.Empty;

            StringBuilder builder = new StringBuilder("\"");
            int backslashes = 0;

            foreach (char c in value)
            {
                // Backslashes are only counted here, because how many to write depends on the
                // character that follows them.
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                // Before a quote each pending backslash is doubled and one more escapes the quote:
                // input a\"b has one backslash, so 1*2+1 = 3 backslashes are written before the
                // quote, giving a\\\"b inside the outer quotes.
                if (c == '"')
                    builder.Append('\\', backslashes * 2 + 1);
                else
                    builder.Append('\\', backslashes);

                builder.Append(c);
                backslashes = 0;
            }

            // Trailing backslashes are doubled so they don't escape the closing quote: C:\dir\
            // becomes "C:\dir\\".
            builder.Append('\\', backslashes * 2);
            builder.Append('"');

            return builder.ToString();
        }

        public List<string[]> RunReport(string reportName)
        {
            return RunReport(reportName, false);
        }

        /// <summary>
        /// Runs CommandReporter for a report whose installed name carries the WELSANOLTD_ prefix.
        /// It returns every row as strings, leaving out column 0.
        /// </summary>
        public List<string[]> RunReport(string reportName, bool paramFile)
        {
            Process process = new Process();

            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.StandardOutputEncoding = Encoding.UTF8;
            // Only the credentials are escaped; the report name goes inside literal quotes as
            // given, so it must not contain a quote character.
            process.StartInfo.Arguments = @"/USER:" + QuoteArgument(Global.Get().SIMSUser.Username) + @" /PASSWORD:" + QuoteArgument(Global.Get().SIMSUser.Password) + @" /REPORT:""WELSANOLTD_" + reportName + @""" /QUIET";

            if (paramFile)
            {
                // The file name PARAMS_<reportName>.xml is appended to the installation path with
                // no separator added, so the returned path has to end with one.
                process.StartInfo.Arguments = process.StartInfo.Arguments + @" /PARAMFILE:""" + WelsaNo.Application.Get().GetInstallationPath(WelsaNo.Applications.SIMSExtractor) + @"PARAMS_" + reportName + @".xml""";
            }

            process.StartInfo.FileName = Global.Get().SIMSServer.InstallPath + @"\CommandReporter.exe";
            process.Start();

            
            // Output is parsed as it arrives and before WaitForExit; waiting first could block for
            // good once the redirected output buffer filled, since the reporter would stall
            // writing.
            StreamReader streamOutput = process.StandardOutput;

            DataSet dataSet = new DataSet();
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are refused and no external resources are resolved while reading, and the XML
            // must carry its own schema because ReadSchema is used.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            using (XmlReader xmlReader = XmlReader.Create(streamOutput, settings))
            {
                dataSet.ReadXml(xmlReader, XmlReadMode.ReadSchema);
            }

            process.WaitForExit();

            streamOutput.Close();
            streamOutput = null;

            process.Close();            
            process = null;

            List<string[]> dataList = new List<string[]>();

            string[] records;
            // Only the first table is read and it must exist. Each row becomes an array one
            // shorter than the column count: with 4 columns, values 1 to 3 land at indexes 0 to 2.
            foreach (DataRow record in dataSet.Tables[0].Rows)
            {
                try
                {
                    records = new string[(dataSet.Tables[0].Columns.Count - 1)];

                    for (int i = 1; i < dataSet.Tables[0].Columns.Count; i++)
                    {
                        records[i - 1] = record[i].ToString();
                    }

                    dataList.Add(records);
                }
                catch (Exception e)
                {
                    // A row that fails to convert is written to the console and left out, so the
                    // list may hold fewer rows than the table.
                    Console.WriteLine(e.Message);
                }
            }

            dataSet = null;
            GC.Collect();

            return dataList;
        }

        /// <summary>
        /// Imports WELSANOLTD_&lt;reportName&gt;.RptDef from the extractor's installation path and
        /// decides success from the importer's console text alone.
        /// </summary>
        public bool InstallReport(string reportName)
        {
            string output = string.Empty;

            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = simsServer.InstallPath + "/CommandReportImporter.exe";
            psi.Arguments = "/USER:" + QuoteArgument(simsUser.Username) + @" /PASSWORD:" + QuoteArgument(simsUser.Password) + @" /REPORT:""" + WelsaNo.Application.Get().GetInstallationPath(WelsaNo.Applications.SIMSExtractor) + @"WELSANOLTD_" + reportName + @".RptDef"" /QUIET";
            psi.CreateNoWindow = true;
            psi.WindowStyle = ProcessWindowStyle.Hidden;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;

            Process process = new Process();
            process.StartInfo = psi;

            process.Start();
            // ReadToEnd returns only when the importer closes stdout.
            output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            process.Close();

            // The failure texts are checked first, so output holding both an error and the success
            // text counts as failure; output with none of the three texts also returns false.
            if (output.Contains("Password Error"))
                return false;

            if (output.Contains("not a valid SIMS User"))
                return false;

            if (output.Contains("Successfully Imported"))
                return true;

            return false;
        }
        #endregion    

        #region NegativeBehaviour
        public List<Behaviour.NegativeBehaviour> GetNegativeBehaviour(int id)
        {
            List<Behaviour.NegativeBehaviour> behavs = new List<Behaviour.NegativeBehaviour>();

            return behavs;
        }

        /// <summary>
        /// Collects the tags of every record between &lt;negbehs&gt; and &lt;/negbehs&gt;, in the
        /// order GetXml returns them.
        /// </summary>
        public string[] NegativeBehaviourXml(int id)
        {
            List<string> xml = new List<string>();

            xml.Add("<negbehs>");
            foreach (Behaviour.NegativeBehaviour behav in GetNegativeBehaviour(id))
            {
                foreach (string tag in behav.GetXml())
                {
                    xml.Add(tag);
                }
            }
            xml.Add("</negbehs>");

            // If no record added a tag, only the two wrapper tags remain and the list is emptied,
            // so callers get an empty array instead of an empty element.
            if (xml.Count == 2) xml.Clear();

            return xml.ToArray();
        }
        #endregion

        #region PositiveBehaviour
        public List<Behaviour.PositiveBehaviour> GetPositiveBehaviour(int id)
        {
            List<Behaviour.PositiveBehaviour> behavs = new List<Behaviour.PositiveBehaviour>();

            return behavs;
        }

        public string[] PositiveBehaviourXml(int id)
        {
            List<string> xml = new List<string>();

            xml.Add("<posbehs>");
            foreach (Behaviour.PositiveBehaviour behav in GetPositiveBehaviour(id))
            {
                foreach (string tag in behav.GetXml())
                {
                    xml.Add(tag);
                }
            }
            xml.Add("</posbehs>");

            if (xml.Count == 2) xml.Clear();

            return xml.ToArray();
        }
        #endregion

        #region Attendance Lesson
        /// <summary>
        /// With only an id, the range is the current moment at both ends.
        /// </summary>
        public List<AttendanceLesson> GetAttendanceLesson(int id)
        {
            return GetAttendanceLesson(id, DateTime.Now, DateTime.Now);
        }

        public List<AttendanceLesson> GetAttendanceLesson(int id, DateTime start)
        {
            return GetAttendanceLesson(id, start, DateTime.Now);
        }

        /// <summary>
        /// Expands every achievement summary into one record per linked student, reusing one detail
        /// object that is repopulated for each summary.
        /// </summary>
        private List<Behaviour.PositiveBehaviour> PopulatePositiveBehaviour(AchievementBrowse browser)
        {
            List<Behaviour.PositiveBehaviour> records = new List<Behaviour.PositiveBehaviour>();

            AchievementSummarys achievements = browser.AchievementSummarys;

            AchievementDetail achievementDetails = new AchievementDetail();

            Behaviour.PositiveBehaviour behaviour = new Behaviour.PositiveBehaviour();
            foreach (AchievementSummary achievementSummary in achievements.Value)
            {
                achievementDetails.Populate(achievementSummary);

                foreach (BehaviourStudentLink student in achievementDetails.PositiveBehaviour.StudentLinks.Value)
                {
                    behaviour = new Behaviour.PositiveBehaviour(achievementDetails.PositiveBehaviour, student);
                    records.Add(behaviour);
                }
            }

            return records;
        }

        /// <summary>
        /// Queries the date range twice, once through each Populate overload, and merges by
        /// Reference; the first record seen for a reference is kept, so event-level entries win
        /// over student-level ones with the same reference.
        /// </summary>
        public List<Behaviour.PositiveBehaviour> PositiveBehaviour(DateTime from, DateTime to)
        {
            Dictionary<string, Behaviour.PositiveBehaviour> records = new Dictionary<string, Behaviour.PositiveBehaviour>();

            //event level
            AchievementBrowse browser = new AchievementBrowse();
            browser.Populate(0, 0, from, to);
            foreach (Behaviour.PositiveBehaviour behaviour in PopulatePositiveBehaviour(browser))
            {
                if (!records.ContainsKey(behaviour.Reference))
                    records.Add(behaviour.Reference, behaviour);
            }

            //student level
            browser.Populate(0, 0, from, to, null, null, null, null, -1, -1);
            // Student-level records only fill in references the event-level pass didn't return.
            foreach (Behaviour.PositiveBehaviour behaviour in PopulatePositiveBehaviour(browser))
            {
                if (!records.ContainsKey(behaviour.Reference))
                    records.Add(behaviour.Reference, behaviour);
            }

            return records.Values.ToList();
        }

        /// <summary>
        /// Builds one record per student link of each incident, leaving out links whose role is
        /// Target, Witness or Bystander; a link with no role counts as an empty role and is kept.
        /// </summary>
        private List<Behaviour.NegativeBehaviour> PopulateNegativeBehaviour(BehaviourIncidentBrowse browser)
        {
            List<Behaviour.NegativeBehaviour> records = new List<Behaviour.NegativeBehaviour>();

            BehaviourIncidentSummarys incidents = browser.BehaviourIncidentSummarys;

            BehaviourIncidentDetail incidentDetails = new BehaviourIncidentDetail();

            Behaviour.NegativeBehaviour behaviour = new Behaviour.NegativeBehaviour();
            foreach (BehaviourIncidentSummary incidentSummary in incidents.Value)
            {
                // A failure while loading an incident or its links drops the rest of that incident
                // silently; records already added for it stay and the loop moves to the next
                // summary.
                try
                {
                    incidentDetails.Populate(incidentSummary);

                    foreach (BehaviourStudentLink student in incidentDetails.NegativeBehaviour.StudentLinks.Value)
                    {
                        string role = string.Empty;
                        if (student.Role != null)
                            role = student.Role.Description;
                        if (role != "Target" && role != "Witness" && role != "Bystander")
                        {
                            behaviour = new Behaviour.NegativeBehaviour(incidentDetails, student);
                            records.Add(behaviour);
                        }
                    }
                }
                catch { }
            }

            return records;
        }

        /// <summary>
        /// Same two-pass merge as PositiveBehaviour, keyed on Reference with the first record kept.
        /// </summary>
        public List<Behaviour.NegativeBehaviour> NegativeBehaviour(DateTime from, DateTime to)
        {
            Dictionary<string, Behaviour.NegativeBehaviour> records = new Dictionary<string, Behaviour.NegativeBehaviour>();

            //event level
            BehaviourIncidentBrowse browser = new BehaviourIncidentBrowse();
            browser.Populate(0, 0, 0, 0, from, to);
            foreach (Behaviour.NegativeBehaviour behaviour in PopulateNegativeBehaviour(browser))
            {
                if (!records.ContainsKey(behaviour.Reference))
                    records.Add(behaviour.Reference, behaviour);
            }

            //student level
            browser.Populate(0, 0, 0, 0, from, to, null, null, null, null, 0, -1, 0);
            foreach (Behaviour.NegativeBehaviour behaviour in PopulateNegativeBehaviour(browser))
            {
                if (!records.ContainsKey(behaviour.Reference))
                    records.Add(behaviour.Reference, behaviour);
            }

            return records.Values.ToList();
        }

        /// <summary>
        /// Builds a student-scoped date-range query for one pupil and returns one AttendanceLesson
        /// per lesson mark that EditLessonMarksProcess loads for it.
        /// </summary>
        public List<AttendanceLesson> GetAttendanceLesson(int id, DateTime start, DateTime end)
        {
            DateRangeAndScopeBrowserProcess daraBrowserProcess = new DateRangeAndScopeBrowserProcess(DRASScopeTypeEnum.Student);

            DateRangeAndScope dateRangeAndScope = daraBrowserProcess.DateRangeAndScope;
            dateRangeAndScope.StartDate = start;
            dateRangeAndScope.EndDate = end;
            dateRangeAndScope.IncludeAcceptedApplicants = true;
            dateRangeAndScope.DateSelectionType = DRASDateSelectionTypeEnum.InDateRange;
            // The query runs under the identity of the cached current user, while the pupil to
            // report on comes from id.
            dateRangeAndScope.PersonID = Cache.CurrentUser.PersonID;
            dateRangeAndScope.UserID = Cache.CurrentUser.UserID;
            dateRangeAndScope.SelectedScope = new Scope(InformationDomainEnum.AttendanceATW, "INDIVL", "Individual");

            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("PersonID");

            // The pupil is selected through the attendee built from this row further down; the row
            // itself stays detached from dataTable.
            DataRow dataRow = dataTable.NewRow();
            dataRow["PersonID"] = id;

            IATWBrowserGroups attendees = new ATWAttendees();
            ((ATWAttendees)attendees).Populate(dataTable, InformationDomainEnum.AttendanceATW);

            daraBrowserProcess.BrowserGroups = attendees;
            dateRangeAndScope.SelectedBrowserGroups = daraBrowserProcess.BrowserGroups.CreateEmptyCollection();

            ATWAttendee attendee = new ATWAttendee(dataRow, InformationDomainEnum.AttendanceATW);
            daraBrowserProcess.DateRangeAndScope.SelectedBrowserGroups.Add(attendee);

            EditLessonMarksProcess process = new EditLessonMarksProcess();
            process.Populate(dateRangeAndScope, true);

            List<AttendanceLesson> lessons = new List<AttendanceLesson>();

            foreach (StudentLessonMark lmark in process.LessonMarks)
            {
                lessons.Add(new AttendanceLesson(lmark));
            }

            return lessons;
        }

        /// <summary>
        /// Uses the one-argument overload, so the range is the current moment at both ends.
        /// </summary>
        public string[] AttendanceLessonXml(int id)
        {
            List<string> xml = new List<string>();

            xml.Add("<attless>");
            foreach (AttendanceLesson att in GetAttendanceLesson(id))
            {
                foreach (string tag in att.GetXml())
                {
                    xml.Add(tag);
                }
            }
            xml.Add("</attless>");

            if (xml.Count == 2) xml.Clear();

            return xml.ToArray();
        }
        #endregion

        #region Attendance Reg
        /// <summary>
        /// Same single-pupil query as GetAttendanceLesson with the range fixed at the current
        /// moment, but session marks are loaded and each becomes one AttendanceReg.
        /// </summary>
        public List<AttendanceReg> GetAttendanceReg(int id)
        {
            DateRangeAndScopeBrowserProcess daraBrowserProcess = new DateRangeAndScopeBrowserProcess(DRASScopeTypeEnum.Student);

            DateRangeAndScope dateRangeAndScope = daraBrowserProcess.DateRangeAndScope;
            dateRangeAndScope.StartDate = DateTime.Now;
            dateRangeAndScope.EndDate = DateTime.Now;
            dateRangeAndScope.IncludeAcceptedApplicants = true;
            dateRangeAndScope.DateSelectionType = DRASDateSelectionTypeEnum.InDateRange;
            dateRangeAndScope.PersonID = Cache.CurrentUser.PersonID;
            dateRangeAndScope.UserID = Cache.CurrentUser.UserID;
            dateRangeAndScope.SelectedScope = new Scope(InformationDomainEnum.AttendanceATW, "INDIVL", "Individual");

            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("PersonID");

            DataRow dataRow = dataTable.NewRow();
            dataRow["PersonID"] = id;

            IATWBrowserGroups attendees = new ATWAttendees();
            ((ATWAttendees)attendees).Populate(dataTable, InformationDomainEnum.AttendanceATW);

            daraBrowserProcess.BrowserGroups = attendees;
            dateRangeAndScope.SelectedBrowserGroups = daraBrowserProcess.BrowserGroups.CreateEmptyCollection();

            ATWAttendee attendee = new ATWAttendee(dataRow, InformationDomainEnum.AttendanceATW);
            daraBrowserProcess.DateRangeAndScope.SelectedBrowserGroups.Add(attendee);

            EditSessionMarksProcess process = new EditSessionMarksProcess();
            process.Populate(dateRangeAndScope, 0);

            EditSessionMarks sessions = process.SessionMarks;

            List<AttendanceReg> atts = new List<AttendanceReg>();

            foreach (EditSessionMark session in sessions)
            {
                atts.Add(new AttendanceReg(session));
            }

            return atts;
        }

        public string[] AttendanceRegXml(int id)
        {
            List<string> xml = new List<string>();

            xml.Add("<attregs>");
            foreach (AttendanceReg att in GetAttendanceReg(id))
            {
                foreach (string tag in att.GetXml())
                {
                    xml.Add(tag);
                }
            }
            xml.Add("</attregs>");

            if (xml.Count == 2) xml.Clear();

            return xml.ToArray();
        }
        #endregion

        /// <summary>
        /// Runs the assessment-category step, which is its only task.
        /// </summary>
        public void UpgradeSims()
        {
            AddAssessmentCheckBox();
        }

        private void AddAssessmentCheckBox()
        {
            // Log lines are appended to a file given by a relative path, so it lands in the
            // process's working directory and keeps earlier runs' lines.
            using (TextWriter textWriter = new StreamWriter("exporttofrog.txt", true))
            {
                textWriter.WriteLine("Starting Upgrade");

                SIMS.Processes.MaintainCategory categoryProcess;

                try
                {
                    categoryProcess = new SIMS.Processes.MaintainCategory();
                    categoryProcess.Populate();
                    bool hasFrogCategory = false;

                    // The match ignores case and needs both words anywhere in the description; one
                    // existing match is enough to skip the additions.
                    foreach (ASMCategory category in categoryProcess.asmCategorys.Value)
                    {
                        string catDescription = category.Description.ToLower();
                        if (catDescription.Contains("export") && catDescription.Contains("frog"))
                            hasFrogCategory = true;
                    }

                    if (!hasFrogCategory)
                    {
                        ASMCategoryType categorytype = new ASMCategoryType();
                        categorytype.Description = "Frog";
                        categorytype.ModuleID = 25;
                        categoryProcess.asmCategoryTypes.Add(categorytype);
                        ASMCategory category = new ASMCategory();
                        category.CategoryDiscriptionAttribute.Value = "Export to Frog";
                        category.CategoryTypeDescription = "Frog";
                        categoryProcess.asmCategorys.Add(category);
                    }

                    // Save runs whether or not anything was added, and any exception from loading,
                    // adding or saving is written to the log instead of being thrown.
                    categoryProcess.Save();
                }
                catch (Exception ex)
                {
                    textWriter.WriteLine("ERROR: " + ex.Message);
                }
            }
        }
    }
}
