using System;
using System.Collections.Generic;
using LanvaRa.SimsStudent;
using LanvaRa.SimsStaff;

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
        /// Keyed by report id. SIMSSenNeeds reads PupilMergeIds by pupil id when merging is on, so
        /// an id missing here makes ToString on null throw.
        /// </summary>
        private System.Collections.Hashtable teacherMergeIds = new System.Collections.Hashtable();
        private System.Collections.Hashtable pupilMergeIds = new System.Collections.Hashtable();
        private System.Collections.Hashtable parentMergeIds = new System.Collections.Hashtable();

        private List<string> templateAspectIds = new List<string>();
        private List<string> templateIds = new List<string>();

        // group data object members
        private List<SIMSExtractorLibrary.Classes.Address> addressList = new List<SIMSExtractorLibrary.Classes.Address>();
        private List<SIMSExtractorLibrary.Classes.NegativeBehaviour> negativeBehaviourList = new List<SIMSExtractorLibrary.Classes.NegativeBehaviour>();
        private List<SIMSExtractorLibrary.Classes.PositiveBehaviour> positiveBehaviourList = new List<SIMSExtractorLibrary.Classes.PositiveBehaviour>();
        private List<string> aspectsList = new List<string>();
        private List<SIMSExtractorLibrary.Classes.PeriodEvent> periodEventsList = new List<SIMSExtractorLibrary.Classes.PeriodEvent>();
        private List<SIMSExtractorLibrary.Classes.Timetable> timetablesList = new List<SIMSExtractorLibrary.Classes.Timetable>();
        private List<SIMSExtractorLibrary.Classes.Class> classList = new List<SIMSExtractorLibrary.Classes.Class>();
        private List<SIMSExtractorLibrary.Classes.Reg> regList = new List<SIMSExtractorLibrary.Classes.Reg>();
        private List<SIMSExtractorLibrary.Classes.DayEvent> dayEventsList = new List<SIMSExtractorLibrary.Classes.DayEvent>();
        private List<SIMSExtractorLibrary.Classes.LessonCode> lessonCodesList = new List<SIMSExtractorLibrary.Classes.LessonCode>();
        private List<SIMSExtractorLibrary.Classes.YearGroup> yearGroupsList = new List<SIMSExtractorLibrary.Classes.YearGroup>();
        private List<SIMSExtractorLibrary.Classes.YearGroupMember> yearGroupMembersList = new List<SIMSExtractorLibrary.Classes.YearGroupMember>();
       
        private List<LanvaRa.Contacts.Pupil> pupilsList = new List<LanvaRa.Contacts.Pupil>();
        private List<LanvaRa.Contacts.TeachingStaff> teachersList = new List<LanvaRa.Contacts.TeachingStaff>();
        private List<string> employeesList = new List<string>();

        private SIMSExtractorLibrary.Groups.SIMSAttendanceSummary attendanceSummary;
        private SIMSExtractorLibrary.Groups.SIMSAttendanceLessons attendanceLessons;
        private SIMSExtractorLibrary.Groups.SIMSAttendanceReg attendanceReg;
        private SIMSExtractorLibrary.Groups.SIMSPositiveBehaviour behaviour;
        private SIMSExtractorLibrary.Groups.SIMSClasses classes;
        private SIMSExtractorLibrary.Groups.SIMSClassPeriod classPeriods;
        private SIMSExtractorLibrary.Groups.SIMSDayEvents dayEvents;
        private SIMSExtractorLibrary.Groups.SIMSDiary diary;
        private SIMSExtractorLibrary.Groups.SIMSGrades grades;
        private SIMSExtractorLibrary.Groups.SIMSGradesetHistory gradesetHistory;
        private SIMSExtractorLibrary.Groups.SIMSGradesets gradesets;
        private SIMSExtractorLibrary.Groups.SIMSInfo info;
        private SIMSExtractorLibrary.Groups.SIMSLessonCodes lessonCodes;
        private SIMSExtractorLibrary.Groups.SIMSMembers members;
        private SIMSExtractorLibrary.Groups.SIMSParents parents;
        private SIMSExtractorLibrary.Groups.SIMSPeriodEvents periodEvents;
        private SIMSExtractorLibrary.Groups.SIMSPeriodInstances periodInstances;
        private SIMSExtractorLibrary.Groups.SIMSPupils pupils;
        private SIMSExtractorLibrary.Groups.SIMSReg reg;
        private SIMSExtractorLibrary.Groups.SIMSRooms rooms;
        private SIMSExtractorLibrary.Groups.SIMSSenNeeds senNeeds;
        private SIMSExtractorLibrary.Groups.SIMSStaff staff;
        private SIMSExtractorLibrary.Groups.SIMSSubjects subjects;
        private SIMSExtractorLibrary.Groups.SIMSTeachers teachers;
        private SIMSExtractorLibrary.Groups.SIMSTimetableModels timetableModels;
        private SIMSExtractorLibrary.Groups.SIMSVersion version;

        private SIMSExtractorLibrary.Groups.SIMSTemplates templates;  
        

        public SIMSExtractorLibrary.Groups.SIMSAttendanceSummary AttendanceSummary
        {
            get { return attendanceSummary; }
            set { attendanceSummary = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSPositiveBehaviour Behaviour
        {
            get { return behaviour; }
            set { behaviour = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSClasses Classes
        {
            get { return classes; }
            set { classes = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSClassPeriod ClassPeriods
        {
            get { return classPeriods; }
            set { classPeriods = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSDayEvents DayEvents
        {
            get { return dayEvents; }
            set { dayEvents = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSDiary Diary
        {
            get { return diary; }
            set { diary = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSGrades Grades
        {
            get { return grades; }
            set { grades = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSGradesetHistory GradesetHistory
        {
            get { return gradesetHistory; }
            set { gradesetHistory = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSGradesets Gradesets
        {
            get { return gradesets; }
            set { gradesets = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSInfo Info
        {
            get { return info; }
            set { info = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSLessonCodes LessonCodes
        {
            get { return lessonCodes; }
            set { lessonCodes = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSMembers Members
        {
            get { return members; }
            set { members = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSParents Parents
        {
            get { return parents; }
            set { parents = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSPeriodEvents PeriodEvents
        {
            get { return periodEvents; }
            set { periodEvents = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSPeriodInstances PeriodInstances
        {
            get { return periodInstances; }
            set { periodInstances = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSPupils Pupils
        {
            get { return pupils; }
            set { pupils = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSReg Reg
        {
            get { return reg; }
            set { reg = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSRooms Rooms
        {
            get { return rooms; }
            set { rooms = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSSenNeeds SenNeeds
        {
            get { return senNeeds; }
            set { senNeeds = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSStaff Staff
        {
            get { return staff; }
            set { staff = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSSubjects Subjects
        {
            get { return subjects; }
            set { subjects = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSTeachers Teachers
        {
            get { return teachers; }
            set { teachers = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSTimetableModels TimetableModels
        {
            get { return timetableModels; }
            set { timetableModels = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSVersion Version
        {
            get { return version; }
            set { version = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSResultSets Resultsets
        {
            get { return resultsets; }
            set { resultsets = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSMarksheets Marksheets
        {
            get { return marksheets; }
            set { marksheets = value; }
        }

        public SIMSExtractorLibrary.Groups.SIMSTemplates Templates
        {
            get { return templates; }
            set { templates = value; }
        }


        private SIMSExtractorLibrary.Groups.SIMSResultSets resultsets;
        private SIMSExtractorLibrary.Groups.SIMSMarksheets marksheets;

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
        public List<SIMSExtractorLibrary.Classes.Address> AddressList
        {
            get { return addressList; }
            set { addressList = value; }
        }

        //get and set methods for negativeBehaviourList list object
        public List<SIMSExtractorLibrary.Classes.NegativeBehaviour> NegativeBehaviourList
        {
            get { return negativeBehaviourList; }
            set { negativeBehaviourList = value; }
        }

        //get and set methods for positiveBehaviourList list object
        public List<SIMSExtractorLibrary.Classes.PositiveBehaviour> PositiveBehaviourList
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
        public List<SIMSExtractorLibrary.Classes.Class> ClassList
        {
            get { return classList; }
            set { classList = value; }
        }

        //get and set methods for regList list object
        //This will be used by groups and marksheet people for different extractors
        public List<SIMSExtractorLibrary.Classes.Reg> RegList
        {
            get { return regList; }
            set { regList = value; }
        }

        //get and set methods for periodEventsList list object
        //This will be used by groups and marksheet people for different extractors
        public List<SIMSExtractorLibrary.Classes.PeriodEvent> PeriodEventsList
        {
            get { return periodEventsList; }
            set { periodEventsList = value; }
        }

        //get and set methods for timetablesList list object
        //This will be used by groups and marksheet people for different extractors
        public List<SIMSExtractorLibrary.Classes.Timetable> TimetablesList
        {
            get { return timetablesList; }
            set { timetablesList = value; }
        }

        //get and set methods for dayEventsList list object
        //This will be used by groups and marksheet people for different extractors
        public List<SIMSExtractorLibrary.Classes.DayEvent> DayEventsList
        {
            get { return dayEventsList; }
            set { dayEventsList = value; }
        }
        
        //get and set methods for lessonCodes list object
        //This will be used by groups and marksheet people for different extractors
        public List<SIMSExtractorLibrary.Classes.LessonCode> LessonCodesList
        {
            get { return lessonCodesList; }
            set { lessonCodesList = value; }
        }
        
        //get and set methods for yearGroupsList list object
        //This will be used by groups and marksheet people for different extractors
        public List<SIMSExtractorLibrary.Classes.YearGroup> YearGroupsList
        {
            get { return yearGroupsList; }
            set { yearGroupsList = value; }
        }
        
        //get and set methods for yearGroupMembersList list object
        //This will be used by groups and marksheet people for different extractors
        public List<SIMSExtractorLibrary.Classes.YearGroupMember> YearGroupMembersList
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
        public void RunReportTest(int columnsCount, List<string[]> reportTest, SIMSExtractorLibrary.SIMSExceptions.SIMSPermissions simsPermissions)
        {
            try
            {
                if ((reportTest.Count > 0) && (reportTest[0].Length != columnsCount))
                {
                    SIMSExtractorLibrary.SIMSExceptions.MissingPermissions missingPermissions = new SIMSExtractorLibrary.SIMSExceptions.MissingPermissions();
                    missingPermissions.SIMSPermissions = simsPermissions;
                    // The exception is thrown and caught within this method, so callers only see
                    // it in the debug output when debug mode is on, and it never reaches them.
                    throw missingPermissions;
                }
            }
            catch (Exception exc)
            {
                if (MISExtractor.Global.Get().IsDebug)
                    WriteToDebug("ERROR::" + exc.Message);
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
