using System;
using System.Collections.Generic;

namespace SIMSExtractorLibrary
{
    /// <summary>
    /// Process-wide singleton holding connection settings, merge id maps and shared lookup lists
    /// filled by one extractor and read by others.
    /// </summary>
    public sealed class Global
    {
        public string VersionNumber
        {
            get
            {
                return versionNumber;
            }
        }
        public int MinFrogVersion
        {
            get
            {
                return minFrogVersion;
            }
        }
        private string versionNumber = "2.9.18";
        private int minFrogVersion = 90011;

        private static Global global;

        // Conditional data object members
        private string simsLocation = string.Empty;
        private string simsServer = string.Empty;
        private string simsDatabase = string.Empty;
        private string simsConnectIni = string.Empty;

        /// <summary>
        /// Keyed by report id. SIMSSenNeeds reads PupilMergeIds by pupil id when merging is on and
        /// skips a row whose id is missing here.
        /// </summary>
        private System.Collections.Hashtable teacherMergeIds = new System.Collections.Hashtable();
        private System.Collections.Hashtable pupilMergeIds = new System.Collections.Hashtable();
        private System.Collections.Hashtable parentMergeIds = new System.Collections.Hashtable();

        private List<string> templateAspectIds = new List<string>();
        private List<string> templateIds = new List<string>();

        // group data object members
        private List<global::SIMSExtractorLibrary.Classes.Address> addressList = new List<global::SIMSExtractorLibrary.Classes.Address>();
        private List<global::SIMSExtractorLibrary.Classes.NegativeBehaviour> negativeBehaviourList = new List<global::SIMSExtractorLibrary.Classes.NegativeBehaviour>();
        private List<global::SIMSExtractorLibrary.Classes.PositiveBehaviour> positiveBehaviourList = new List<global::SIMSExtractorLibrary.Classes.PositiveBehaviour>();
        private List<string> aspectsList = new List<string>();
        private List<global::SIMSExtractorLibrary.Classes.PeriodEvent> periodEventsList = new List<global::SIMSExtractorLibrary.Classes.PeriodEvent>();
        private List<global::SIMSExtractorLibrary.Classes.Timetable> timetablesList = new List<global::SIMSExtractorLibrary.Classes.Timetable>();
        private List<global::SIMSExtractorLibrary.Classes.Class> classList = new List<global::SIMSExtractorLibrary.Classes.Class>();
        private List<global::SIMSExtractorLibrary.Classes.Reg> regList = new List<global::SIMSExtractorLibrary.Classes.Reg>();
        private List<global::SIMSExtractorLibrary.Classes.DayEvent> dayEventsList = new List<global::SIMSExtractorLibrary.Classes.DayEvent>();
        private List<global::SIMSExtractorLibrary.Classes.LessonCode> lessonCodesList = new List<global::SIMSExtractorLibrary.Classes.LessonCode>();
        private List<global::SIMSExtractorLibrary.Classes.YearGroup> yearGroupsList = new List<global::SIMSExtractorLibrary.Classes.YearGroup>();
        private List<global::SIMSExtractorLibrary.Classes.YearGroupMember> yearGroupMembersList = new List<global::SIMSExtractorLibrary.Classes.YearGroupMember>();
       
        private List<LanvaRa.Contacts.Pupil> pupilsList = new List<LanvaRa.Contacts.Pupil>();
        private List<LanvaRa.Contacts.TeachingStaff> teachersList = new List<LanvaRa.Contacts.TeachingStaff>();
        private List<string> employeesList = new List<string>();

        private global::SIMSExtractorLibrary.Groups.SIMSAttendanceSummary attendanceSummary;
        private global::SIMSExtractorLibrary.Groups.SIMSAttendanceLessons attendanceLessons;
        private global::SIMSExtractorLibrary.Groups.SIMSAttendanceReg attendanceReg;
        private global::SIMSExtractorLibrary.Groups.SIMSPositiveBehaviour behaviour;
        private global::SIMSExtractorLibrary.Groups.SIMSClasses classes;
        private global::SIMSExtractorLibrary.Groups.SIMSClassPeriod classPeriods;
        private global::SIMSExtractorLibrary.Groups.SIMSDayEvents dayEvents;
        private global::SIMSExtractorLibrary.Groups.SIMSDiary diary;
        private global::SIMSExtractorLibrary.Groups.SIMSGrades grades;
        private global::SIMSExtractorLibrary.Groups.SIMSGradesetHistory gradesetHistory;
        private global::SIMSExtractorLibrary.Groups.SIMSGradesets gradesets;
        private global::SIMSExtractorLibrary.Groups.SIMSInfo info;
        private global::SIMSExtractorLibrary.Groups.SIMSLessonCodes lessonCodes;
        private global::SIMSExtractorLibrary.Groups.SIMSMembers members;
        private global::SIMSExtractorLibrary.Groups.SIMSParents parents;
        private global::SIMSExtractorLibrary.Groups.SIMSPeriodEvents periodEvents;
        private global::SIMSExtractorLibrary.Groups.SIMSPeriodInstances periodInstances;
        private global::SIMSExtractorLibrary.Groups.SIMSPupils pupils;
        private global::SIMSExtractorLibrary.Groups.SIMSReg reg;
        private global::SIMSExtractorLibrary.Groups.SIMSRooms rooms;
        private global::SIMSExtractorLibrary.Groups.SIMSSenNeeds senNeeds;
        private global::SIMSExtractorLibrary.Groups.SIMSStaff staff;
        private global::SIMSExtractorLibrary.Groups.SIMSSubjects subjects;
        private global::SIMSExtractorLibrary.Groups.SIMSTeachers teachers;
        private global::SIMSExtractorLibrary.Groups.SIMSTimetableModels timetableModels;
        private global::SIMSExtractorLibrary.Groups.SIMSVersion version;

        private global::SIMSExtractorLibrary.Groups.SIMSTemplates templates;  
        

        public global::SIMSExtractorLibrary.Groups.SIMSAttendanceSummary AttendanceSummary
        {
            get { return attendanceSummary; }
            set { attendanceSummary = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSPositiveBehaviour Behaviour
        {
            get { return behaviour; }
            set { behaviour = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSClasses Classes
        {
            get { return classes; }
            set { classes = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSClassPeriod ClassPeriods
        {
            get { return classPeriods; }
            set { classPeriods = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSDayEvents DayEvents
        {
            get { return dayEvents; }
            set { dayEvents = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSDiary Diary
        {
            get { return diary; }
            set { diary = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSGrades Grades
        {
            get { return grades; }
            set { grades = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSGradesetHistory GradesetHistory
        {
            get { return gradesetHistory; }
            set { gradesetHistory = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSGradesets Gradesets
        {
            get { return gradesets; }
            set { gradesets = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSInfo Info
        {
            get { return info; }
            set { info = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSLessonCodes LessonCodes
        {
            get { return lessonCodes; }
            set { lessonCodes = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSMembers Members
        {
            get { return members; }
            set { members = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSParents Parents
        {
            get { return parents; }
            set { parents = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSPeriodEvents PeriodEvents
        {
            get { return periodEvents; }
            set { periodEvents = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSPeriodInstances PeriodInstances
        {
            get { return periodInstances; }
            set { periodInstances = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSPupils Pupils
        {
            get { return pupils; }
            set { pupils = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSReg Reg
        {
            get { return reg; }
            set { reg = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSRooms Rooms
        {
            get { return rooms; }
            set { rooms = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSSenNeeds SenNeeds
        {
            get { return senNeeds; }
            set { senNeeds = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSStaff Staff
        {
            get { return staff; }
            set { staff = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSSubjects Subjects
        {
            get { return subjects; }
            set { subjects = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSTeachers Teachers
        {
            get { return teachers; }
            set { teachers = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSTimetableModels TimetableModels
        {
            get { return timetableModels; }
            set { timetableModels = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSVersion Version
        {
            get { return version; }
            set { version = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSResultSets Resultsets
        {
            get { return resultsets; }
            set { resultsets = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSMarksheets Marksheets
        {
            get { return marksheets; }
            set { marksheets = value; }
        }

        public global::SIMSExtractorLibrary.Groups.SIMSTemplates Templates
        {
            get { return templates; }
            set { templates = value; }
        }


        private global::SIMSExtractorLibrary.Groups.SIMSResultSets resultsets;
        private global::SIMSExtractorLibrary.Groups.SIMSMarksheets marksheets;

        private Global()
        { 
        }

        /// <summary>
        /// Created lazily and not locked, so the first call must not race with a call from another
        /// thread.
        /// </summary>
        public static Global Get()
        {
            if (global == null)
                global = new Global();

            return global;
        }

        #region Methods to run the reports and write information to a debug stream/s
        //Login to SIMS
        public bool Login()
        {
            LanvaRa.Global.Get().SIMSUser.Username = MISExtractor.Global.Get().UserID;
            LanvaRa.Global.Get().SIMSUser.Password = MISExtractor.Global.Get().Password;
            LanvaRa.Global.Get().SIMSServer.DatabaseName = MISExtractor.Global.Get().DatabaseName;
            LanvaRa.Global.Get().SIMSServer.ServerName = MISExtractor.Global.Get().SimsServer;
            LanvaRa.Global.Get().GetSIMSIni(Get().SimsConnectIni);
            return LanvaRa.Login.Get().LogInUser(MISExtractor.Global.Get().SimsServer, MISExtractor.Global.Get().DatabaseName);
        }

        //Get MYSQL datetime
        public string GetSqlDate()
        {
            return GetSqlDate(DateTime.Now);
        }

        /// <summary>
        /// Renders in the form 2024-03-05 14:07:09 with a 24-hour clock, the layout that SQL
        /// datetime columns accept.
        /// </summary>
        public string GetSqlDate(DateTime dateStamp)
        {
            return dateStamp.ToString("yyyy-MM-dd HH:mm:ss");
        }

        //Convert USformat DateTime - M/d/yyyy h:mm:ss t OR M/d/yyyy h:mm:ss
        public string ConvertUSDateFormat(string ds)
        {
            string dateString = string.Empty;
            try
            {
                System.Globalization.CultureInfo cultureInfo = System.Globalization.CultureInfo.InvariantCulture;
                DateTime dateStamp = DateTime.ParseExact(ds, "M/d/yyyy h:mm:ss tt", cultureInfo);
                dateString = dateStamp.ToString("dd/MM/yyyy HH:mm:00");
            }
            catch
            {
                try
                {
                    System.Globalization.CultureInfo cultureInfo = System.Globalization.CultureInfo.InvariantCulture;
                    DateTime dateStamp = DateTime.ParseExact(ds, "M/d/yyyy h:mm:ss", cultureInfo);
                    dateString = dateStamp.ToString("dd/MM/yyyy HH:mm:00");
                }
                catch (Exception)
                {
                    // Used when neither pattern matches, so callers get a fixed placeholder date
                    // rather than an exception.
                    dateString = "01/01/1970 00:00:00";
                }
            }
            return dateString;
        }


        #region Debug Methods
        //Write to debug line
        public void WriteToDebug(string message)
        {
            WriteToDebug(message, true);
        }

        //Write to debug passing boolean flag to determine whether to write a newline
        public void WriteToDebug(string message, bool newLine)
        {
            if (newLine)
                MISExtractor.Global.Get().DebugTextWriter.WriteLine(message);
            else
                MISExtractor.Global.Get().DebugTextWriter.Write(message);
        }
        #endregion
        #endregion

        #region Global Debug members
        //get and set methods for sims location
        public string SimsLocation
        {
            get { return simsLocation; }
            set { simsLocation = value; }
        }

        //get and set methods for sims server name
        public string SimsServer
        {
            get
            {
                return simsServer;
            }
            set
            {
                simsServer = value;
            }
        }

        //get and set methods for sims database name
        public string SimsDatabase
        {
            get
            {
                return simsDatabase;
            }
            set
            {
                simsDatabase = value;
            }
        }

        //get and set methods for sqlconnect ini location
        public string SimsConnectIni
        {
            get
            {
                return simsConnectIni;
            }
            set
            {
                simsConnectIni = value;
            }
        }

        //get and set methods for teacher merge Hashtable
        public System.Collections.Hashtable TeacherMergeIds
        {
            get { return teacherMergeIds; }
            set { teacherMergeIds = value; }
        }

        //get and set methods for pupil merge Hashtable
        public System.Collections.Hashtable PupilMergeIds
        {
            get { return pupilMergeIds; }
            set { pupilMergeIds = value; }
        }

        //get and set methods for parent merge Hashtable
        public System.Collections.Hashtable ParentMergeIds
        {
            get { return parentMergeIds; }
            set { parentMergeIds = value; }
        }

        //get and set methods for templateAspectIds list
        public List<string> TemplateAspectIds
        {
            get { return templateAspectIds; }
            set { templateAspectIds = value; }
        }

        //get and set methods for templateIds list
        public List<string> TemplateIds
        {
            get { return templateIds; }
            set { templateIds = value; }
        }

        #endregion
        #region Global Data Object Members
        //get and set methods for addressList list object
        public List<global::SIMSExtractorLibrary.Classes.Address> AddressList
        {
            get { return addressList; }
            set { addressList = value; }
        }

        //get and set methods for negativeBehaviourList list object
        public List<global::SIMSExtractorLibrary.Classes.NegativeBehaviour> NegativeBehaviourList
        {
            get { return negativeBehaviourList; }
            set { negativeBehaviourList = value; }
        }

        //get and set methods for positiveBehaviourList list object
        public List<global::SIMSExtractorLibrary.Classes.PositiveBehaviour> PositiveBehaviourList
        {
            get { return positiveBehaviourList; }
            set { positiveBehaviourList = value; }
        }

        //get and set methods for aspectsList list object
        public List<string> AspectsList
        {
            get { return aspectsList; }
            set { aspectsList = value; }
        }

        //get and set methods for classList list object
        //This will be used by groups and marksheet people for different extractors
        public List<global::SIMSExtractorLibrary.Classes.Class> ClassList
        {
            get { return classList; }
            set { classList = value; }
        }

        //get and set methods for regList list object
        //This will be used by groups and marksheet people for different extractors
        public List<global::SIMSExtractorLibrary.Classes.Reg> RegList
        {
            get { return regList; }
            set { regList = value; }
        }

        //get and set methods for periodEventsList list object
        //This will be used by groups and marksheet people for different extractors
        public List<global::SIMSExtractorLibrary.Classes.PeriodEvent> PeriodEventsList
        {
            get { return periodEventsList; }
            set { periodEventsList = value; }
        }

        //get and set methods for timetablesList list object
        //This will be used by groups and marksheet people for different extractors
        public List<global::SIMSExtractorLibrary.Classes.Timetable> TimetablesList
        {
            get { return timetablesList; }
            set { timetablesList = value; }
        }

        //get and set methods for dayEventsList list object
        //This will be used by groups and marksheet people for different extractors
        public List<global::SIMSExtractorLibrary.Classes.DayEvent> DayEventsList
        {
            get { return dayEventsList; }
            set { dayEventsList = value; }
        }
        
        //get and set methods for lessonCodes list object
        //This will be used by groups and marksheet people for different extractors
        public List<global::SIMSExtractorLibrary.Classes.LessonCode> LessonCodesList
        {
            get { return lessonCodesList; }
            set { lessonCodesList = value; }
        }
        
        //get and set methods for yearGroupsList list object
        //This will be used by groups and marksheet people for different extractors
        public List<global::SIMSExtractorLibrary.Classes.YearGroup> YearGroupsList
        {
            get { return yearGroupsList; }
            set { yearGroupsList = value; }
        }
        
        //get and set methods for yearGroupMembersList list object
        //This will be used by groups and marksheet people for different extractors
        public List<global::SIMSExtractorLibrary.Classes.YearGroupMember> YearGroupMembersList
        {
            get { return yearGroupMembersList; }
            set { yearGroupMembersList = value; }
        }

        //get and set methods for pupilsList list object
        //This will be used by groups and marksheet people for different extractors
        public List<LanvaRa.Contacts.Pupil> PupilsList
        {
            get { return pupilsList; }
            set { pupilsList = value; }
        }

        //get and set methods for teachersList list object
        public List<LanvaRa.Contacts.TeachingStaff> TeachersList
        {
            get { return teachersList; }
            set { teachersList = value; }
        }

        //get and set methods for employeesList list object
        //This will be used by groups and marksheet people for different extractors
        public List<string> EmployeesList
        {
            get { return employeesList; }
            set { employeesList = value; }
        }
        #endregion


        #region Common Report Methods to Run and write to Log
        //Run Report test function
        //To check expected number of columns are returned and to check permissions
        public void RunReportTest(int columnsCount, List<string[]> reportTest, global::SIMSExtractorLibrary.SIMSExceptions.SIMSPermissions simsPermissions)
        {
            try
            {
                if ((reportTest.Count > 0) && (reportTest[0].Length != columnsCount))
                {
                    global::SIMSExtractorLibrary.SIMSExceptions.MissingPermissions missingPermissions = new global::SIMSExtractorLibrary.SIMSExceptions.MissingPermissions();
                    missingPermissions.SIMSPermissions = simsPermissions;
                    // Written to the debug output when debug mode is on, then passed on to the
                    // caller.
                    throw missingPermissions;
                }
            }
            catch (Exception exc)
            {
                if (MISExtractor.Global.Get().IsDebug)
                    WriteToDebug("ERROR::" + exc.Message);
                throw;
            }
        }

        //Pass to report engines(SQL and XML) common methods to populate a value in a table and generate a CSV extract
        public List<string[]> PopulateFromReport(string reportName)
        {
            return PopulateFromReport(reportName, false);
        }

        /// <summary>
        /// Installs the report before running it. A failed install is only logged, so the run still
        /// goes ahead and will use whatever report is already installed.
        /// </summary>
        public List<string[]> PopulateFromReport(string reportName, bool paramFile)
        {
            try
            {
                if (MISExtractor.Global.Get().IsDebug)
                    WriteToDebug("Installing Report..." + reportName);
                
                LanvaRa.Global.Get().InstallReport(reportName);
                
                if (MISExtractor.Global.Get().IsDebug)
                    WriteToDebug("Report " + reportName + " Installed");
            }
            catch (Exception e)
            {
                if (MISExtractor.Global.Get().IsDebug)
                    WriteToDebug("ERROR::" + e.Message);
            }
            return LanvaRa.Global.Get().RunReport(reportName, paramFile);
        }
        #endregion
    }
}
