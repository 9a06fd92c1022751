/*
 * Keeps the shared state of an extraction run in one lazily created instance: connection and login
 * settings, per-group retrieve switches, attendance and behaviour date windows, group data
 * objects, and the open writers for the output XML and debug file. ReadConfig and ReadBasicConfig
 * fill fields from the children of the first Config element. ReadConfig also sets a retrieve
 * switch for each Data element's Group attribute. WriteConfig copies selected fields back into an
 * existing file and encrypts the OAuth keys again. OpenXMLTextWriter needs MISApplication set
 * first, and each Close method needs its Open. Failures while reading or writing config are
 * logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using WelsaNo;
using WelsaNo.Encryption;

namespace MISExtractor
{
    /// <summary>
    /// Sealed, with a private constructor, so Get is the only way to reach an instance and every
    /// caller shares the same fields. Nothing in the class locks. The values a caller sees are
    /// whatever the last setter or config read left in place.
    /// </summary>
    public sealed class Global
    {
        /// <summary>
        /// Group names compared against each Data element's Group attribute in ReadConfig. They
        /// must stay const because C# switch case labels accept only constants. The match is exact
        /// and case-sensitive, so a Group of "addresses" sets no switch at all. The XML* properties
        /// expose the same strings to other code, which keeps writers of group elements in step
        /// with what the config recognises.
        /// </summary>
        private const string xmlAddresses = "Addresses";
        private const string xmlAspects = "Aspects";
        private const string xmlAttendanceSummary = "AttendanceSummary";
        private const string xmlAttendanceLessons = "AttendanceLessons";
        private const string xmlAttendanceReg = "AttendanceReg";
        private const string xmlPositiveBehaviour = "PositiveBehaviour";
        private const string xmlNegativeBehaviour = "NegativeBehaviour";
        private const string xmlClasses = "Classes";
        /// <summary>
        /// The config text that sets retrieveClassPeriod is the plural "ClassPeriods", not the
        /// field's singular name.
        /// </summary>
        private const string xmlClassPeriod = "ClassPeriods";
        /// <summary>
        /// A Data element must carry this value, "TimetableDays", to set retrieveDayEvents. The
        /// field name plays no part in the match.
        /// </summary>
        private const string xmlDayEvents = "TimetableDays";
        private const string xmlDiary = "Diary";
        private const string xmlGrades = "Grades";
        private const string xmlGradesetHistory = "GradesetHistory";
        private const string xmlGradesets = "Gradesets";
        private const string xmlInfo = "Information";
        private const string xmlLessonCodes = "LessonCodes";
        private const string xmlMembers = "Members";
        private const string xmlParents = "Parents";
        private const string xmlPreAdminParents = "PreAdminParents";
        private const string xmlParentsHomeEmail = "ParentsHomeEmail";
        private const string xmlParentsWorkEmail = "ParentsWorkEmail";
        private const string xmlParentsHomeTel = "ParentsHomeTel";
        private const string xmlParentsMainTel = "ParentsMainTel";
        private const string xmlParentsMobile = "ParentsMobile";
        private const string xmlPeriodEvents = "PeriodEvents";
        private const string xmlPeriodInstances = "PeriodInstances";
        private const string xmlPupils = "Pupils";
        private const string xmlPupilPhotos = "PupilPhotos";
        private const string xmlGuestPupils = "GuestPupils";
        private const string xmlPreAdminPupils = "PreAdminPupils";
        /// <summary>
        /// A Data group must say "RegistrationGroups" to set retrieveReg. A shorter form such as
        /// "Reg" matches nothing and leaves the switch false.
        /// </summary>
        private const string xmlReg = "RegistrationGroups";
        private const string xmlResults = "Results";
        private const string xmlRooms = "Rooms";
        private const string xmlSenNeeds = "SenNeeds";
        /// <summary>
        /// This exact spelling is what sets retrieveStaff. A config that names the group in any
        /// other way leaves the switch false, because unknown Group values are skipped silently.
        /// </summary>
        private const string xmlStaff = "NoneTeachingStaff";
        private const string xmlSubjects = "Subjects";
        private const string xmlTeachers = "TeachingStaff";
        private const string xmlTimetableModels = "TimetableModels";
        private const string xmlVersion = "Version";
        private const string xmlResultsets = "Resultsets";
        private const string xmlMarksheets = "Marksheets";
        private const string xmlTemplates = "Templates";

        /// <summary>
        /// The one shared instance, null until the first call to Get creates it.
        /// </summary>
        private static Global global;

        /// <summary>
        /// Counters kept only for other code to read and write through ExtractId and ThrowNo.
        /// Nothing in this class changes them after construction, so both start at zero.
        /// </summary>
        private int extract_id;
        private int throw_no;
        /// <summary>
        /// Defaults to false. No config element sets it, so it changes only through the CacheData
        /// setter.
        /// </summary>
        private bool cacheData;

        /// <summary>
        /// Relative path, resolved against the working directory. The Logs folder must already
        /// exist. WriteToLog(string, bool) opens the writer outside its try block, so a missing
        /// folder throws to whoever asked for the log line.
        /// </summary>
        private string logName = "Logs/log.txt";
        /// <summary>
        /// Only stored here and never read by this class. It starts as an empty string and changes
        /// only through YearLimit.
        /// </summary>
        private string yearLimit = "";

        /// <summary>
        /// Assigned by callers through MISApplication. OpenXMLTextWriter reads its Name to build
        /// the root element, so it must be set before that call. Otherwise a NullReferenceException
        /// is raised after the output file has already been created empty.
        /// </summary>
        private WelsaNo.MIS.MISApplication misApplication;

        /// <summary>
        /// Null until OpenXMLTextWriter runs. The writer wraps the FileStream it was given, so
        /// CloseXMLTextWriter closing the writer also releases the file.
        /// </summary>
        private XmlTextWriter xmlTextWriter;
        /// <summary>
        /// Relative file name with no setter, so every run writes to the same path.
        /// OpenXMLTextWriter uses FileMode.Create, which replaces any earlier output of that name.
        /// </summary>
        private string throwXMLFilename = "throw.xml";

        /// <summary>
        /// Null until OpenDebugTextWriter runs, and closed by CloseDebugTextWriter. Code that
        /// writes debug lines must run between those two calls.
        /// </summary>
        private TextWriter debugTextWriter;
        /// <summary>
        /// Fixed relative name for the debug output. Each OpenDebugTextWriter call truncates the
        /// previous file.
        /// </summary>
        private string debugFilename = "debug.txt";

        /// <summary>
        /// Group objects are only stored here so that parts of the extract can share them. This
        /// class never creates, reads or disposes any of them, so each stays null until a caller
        /// assigns it.
        /// </summary>
        private global::MISExtractor.Groups.MISAddress addresses;
        private global::MISExtractor.Groups.MISAspect aspects;
        private global::MISExtractor.Groups.MISAttendanceSummary attendanceSummary;
        private global::MISExtractor.Groups.MISAttendanceLesson attendanceLessons;
        private global::MISExtractor.Groups.MISAttendanceReg attendanceReg;
        private global::MISExtractor.Groups.MISBehaviour negativeBehaviour;
        private global::MISExtractor.Groups.MISBehaviour positiveBehaviour;
        private global::MISExtractor.Groups.MISClasses classes;
        private global::MISExtractor.Groups.MISClassPeriod classPeriod;
        private global::MISExtractor.Groups.MISDayEvents dayEvents;
        private global::MISExtractor.Groups.MISDiary diary;
        private global::MISExtractor.Groups.MISGrades grades;
        private global::MISExtractor.Groups.MISGradesetHistory gradesetHistory;
        private global::MISExtractor.Groups.MISGradesets gradesets;
        private global::MISExtractor.Groups.MISLessonCodes lessonCodes;
        private global::MISExtractor.Groups.MISMembers members;
        private global::MISExtractor.Groups.MISParents parents;
        private global::MISExtractor.Groups.MISPeriodEvents periodEvents;
        private global::MISExtractor.Groups.MISPeriodInstances periodInstances;
        private global::MISExtractor.Groups.MISPupils pupils;
        private global::MISExtractor.Groups.MISReg registration;
        private global::MISExtractor.Groups.MISResults results;
        private global::MISExtractor.Groups.MISRooms rooms;
        private global::MISExtractor.Groups.MISSenNeeds senNeeds;
        private global::MISExtractor.Groups.MISSession sessions;
        private global::MISExtractor.Groups.MISStaff staff;
        private global::MISExtractor.Groups.MISSubjects subjects;
        private global::MISExtractor.Groups.MISTeachers teachers;
        private global::MISExtractor.Groups.MISTimetableModels timetableModels;
        private global::MISExtractor.Groups.MISTemplates templates;
        private global::MISExtractor.Groups.MISResultSets resultsets;
        private global::MISExtractor.Groups.MISMarksheets marksheets;
        private global::MISExtractor.Groups.MISTALink taLink;
        private global::MISExtractor.Groups.MISTMLink tmLink;

        /// <summary>
        /// Run status flags. The three success flags start true and throwSuccess starts false. This
        /// class never changes them afterwards, so their meaning comes entirely from the code that
        /// sets them through the properties.
        /// </summary>
        private bool extractIsSuccess = true;
        private bool throwSuccess = false;
        private bool preRequirementsSuccess = true;
        private bool postRequirementsSuccess = true;

        /// <summary>
        /// Server address passed to both validation calls in ServerValidation and saved by
        /// WriteConfig. An empty value is passed on unchanged, and what that yields depends on
        /// WelsaNo.FrogServer.
        /// </summary>
        private string frogServer = string.Empty;
        private string dsn = string.Empty;
        private string simsServer = string.Empty;
        private string databaseName = string.Empty;
        private string userID = string.Empty;
        /// <summary>
        /// The encrypted and plain forms of the login password are separate fields. The readers set
        /// both, but WriteConfig saves only encryptedPassword. Assigning Password alone therefore
        /// changes nothing in the saved file.
        /// </summary>
        private string encryptedPassword = string.Empty;
        private string password = string.Empty;
        private string academicYear = string.Empty;
        private string databasePrefix = string.Empty;
        private string simsLocation = string.Empty;
        private string leaCode = string.Empty;
        private string schoolCode = string.Empty;
        /// <summary>
        /// The OAuth keys are held only in decrypted form. Unlike the passwords, there is no stored
        /// encrypted copy. WriteConfig encrypts these fields again each time it saves.
        /// </summary>
        private string oauth_private_key = string.Empty;
        private string oauth_public_key = string.Empty;
        private string liveUsername = string.Empty;
        /// <summary>
        /// Same encrypted and plain pair as the login password. It is decrypted with
        /// livePasswordKey instead of passwordKey, and only the encrypted form is written back.
        /// </summary>
        private string liveEncryptedPassword = string.Empty;
        private string livePassword = string.Empty;
        /// <summary>
        /// Zero until set. A liveport element that int.TryParse cannot read also leaves it at zero,
        /// because TryParse writes 0 when it fails.
        /// </summary>
        private int livePort = 0;

        /// <summary>
        /// The flags below are filled by both config readers and saved by WriteConfig. The
        /// exception is attendanceOnly, which neither reader sets, so it changes only through its
        /// property.
        /// </summary>
        private bool attendanceOnly;
        private bool bypassProxy;
        private bool useSSL;
        private bool useUSDateFormat;
        private bool extract_empty_document_status;
        private bool saveThrowFile;
        private bool merge;
        private bool mergeMaster;

        /// <summary>
        /// Each attendance window (summary, lessons, registration) has a Start, a From, a To and a
        /// pair of New values. DateTime.MinValue means not set. ReadConfig supplies defaults only
        /// when the element is present. WriteConfig saves the New values into the from and to
        /// elements.
        /// </summary>
        private DateTime attendanceStart = DateTime.MinValue;
        private DateTime attendanceFrom = DateTime.MinValue;
        private DateTime attendanceTo = DateTime.MinValue;
        /// <summary>
        /// The New pair is what WriteConfig stores in the attendancefrom and attendanceto elements.
        /// Only callers set them, apart from WriteConfig's own default for the From value.
        /// </summary>
        private DateTime attendanceFromNew = DateTime.MinValue;
        private DateTime attendanceToNew = DateTime.MinValue;

        /// <summary>
        /// Lesson attendance window. It follows the same rules as the summary window, through the
        /// elements attendancelesstart, attendancelesfrom and attendancelesto.
        /// </summary>
        private DateTime attendanceLesStart = DateTime.MinValue;
        private DateTime attendanceLesFrom = DateTime.MinValue;
        private DateTime attendanceLesTo = DateTime.MinValue;
        private DateTime attendanceLesFromNew = DateTime.MinValue;
        private DateTime attendanceLesToNew = DateTime.MinValue;

        /// <summary>
        /// Registration attendance window. It follows the same read rules, but WriteConfig also
        /// fills attendanceRegToNew with a default when it is unset, which the other two To values
        /// do not get.
        /// </summary>
        private DateTime attendanceRegStart = DateTime.MinValue;
        private DateTime attendanceRegFrom = DateTime.MinValue;
        private DateTime attendanceRegTo = DateTime.MinValue;
        private DateTime attendanceRegFromNew = DateTime.MinValue;
        private DateTime attendanceRegToNew = DateTime.MinValue;

        /// <summary>
        /// Period text such as "2 weeks" that BehaviourDateFrom turns into a start date. Only
        /// ReadConfig reads these from the config. ReadBasicConfig leaves them as they were.
        /// </summary>
        private string positiveBehaviourFrom = string.Empty;
        private string negativeBehaviourFrom = string.Empty;

        /// <summary>
        /// Built-in default start for documents. Both readers restore this same value when the
        /// documentsfrom text does not parse, so an unreadable entry never leaves DateTime.MinValue
        /// here.
        /// </summary>
        private DateTime documentsFrom = new System.DateTime(2010, 9, 1);

        /// <summary>
        /// Both hold text copied verbatim from the config and saved back unchanged by WriteConfig.
        /// </summary>
        private string groupSuffix = string.Empty;
        private string studentProfile = string.Empty;

        private bool debugApplication = false;

        /// <summary>
        /// Set from the testsuccess element by both readers. A value that bool.TryParse cannot read
        /// sets it to false.
        /// </summary>
        private bool testSuccessful = false;

        /// <summary>
        /// historicalAttendance is read from and saved to the config. isHistoricalAttendance,
        /// isFullHistoricalAttendance and isDebug are set only through their properties.
        /// </summary>
        private bool historicalAttendance = false;
        private bool isHistoricalAttendance = false;
        private bool isFullHistoricalAttendance = false;
        private bool isDebug = false;
        /// <summary>
        /// Read from the attendancesummarycode element and saved back under the same name.
        /// </summary>
        private bool useAttendanceSummaryCode = false;

        /// <summary>
        /// Results of ServerValidation. Both stay false until it runs, and both are set false if
        /// either validation call throws.
        /// </summary>
        private bool validServer = false;
        private bool validParentalEngagement = false;

        /// <summary>
        /// Keys passed to Decryptor and Encryptor. passwordKey serves the login password and both
        /// OAuth keys; livePasswordKey serves only the live password. Neither has a setter, so no
        /// code outside this class can change them.
        /// </summary>
        private string passwordKey = "PASSWORD_KEY_PLACEHOLDER";
        private string livePasswordKey = "PASSWORD_KEY_PLACEHOLDER";
        private string encryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";

        /// <summary>
        /// Default file used by ReadConfig() and WriteConfig() when no name is given. It is
        /// relative to the working directory.
        /// </summary>
        private string configName = "config.xml";

        /// <summary>
        /// Retrieve switches, one per Group name. All start false. ReadConfig sets one when a Data
        /// element names its group, so a group absent from the file stays false. Most have no
        /// setter, so only ReadConfig changes them.
        /// </summary>
        private bool retrieveAddresses = false;
        private bool retrieveAspects = false;
        private bool retrieveAttendanceSummary = false;
        private bool retrieveAttendanceLessons = false;
        private bool retrieveAttendanceReg = false;
        private bool retrievePositiveBehaviour = false;
        private bool retrieveNegativeBehaviour = false;
        private bool retrieveClasses = false;
        private bool retrieveClassPeriod = false;
        private bool retrieveDayEvents = false;
        private bool retrieveDiary = false;
        private bool retrieveGrades = false;
        private bool retrieveGradesetHistory = false;
        private bool retrieveGradesets = false;
        private bool retrieveInfo = false;
        private bool retrieveLessonCodes = false;
        private bool retrieveMembers = false;
        private bool retrieveParents = false;
        private bool retrievePreAdminParents = false;
        /// <summary>
        /// The five parent contact switches and retrievePupilPhotos also have public setters.
        /// Callers may change them after the config is read.
        /// </summary>
        private bool retrieveParentsHomeEmail = false;
        private bool retrieveParentsWorkEmail = false;
        private bool retrieveParentsHomeTel = false;
        private bool retrieveParentsMainTel = false;
        private bool retrieveParentsMobile = false;
        private bool retrievePeriodEvents = false;
        private bool retrievePeriodInstances = false;
        private bool retrievePupilPhotos = false;
        private bool retrievePupils = false;
        private bool retrieveGuestPupils = false;
        private bool retrievePreAdminPupils = false;
        private bool retrieveReg = false;
        private bool retrieveResults = false;
        private bool retrieveRooms = false;
        private bool retrieveSenNeeds = false;
        private bool retrieveStaff = false;
        private bool retrieveSubjects = false;
        private bool retrieveTeachers = false;
        private bool retrieveTimetableModels = false;
        private bool retrieveVersion = false;
        private bool retrieveResultsets = false;
        private bool retrieveTemplates = false;
        private bool retrieveMarksheets = false;

        /// <summary>
        /// Private, so instances come only from Get. The field initialisers above supply every
        /// default value.
        /// </summary>
        private Global()
        {
        }

        // GETTER/SETTERS
        public static Global Get()
        {
            // Creates the instance on the first call and returns that same object on every later
            // call. Config read through one reference is therefore visible through every other.
            if (global == null)
            {
                global = new Global();
            }

            return global;
        }

        #region GLOBAL VARIABLES
        public int ExtractId
        {
            get { return extract_id; }
            set { extract_id = value; }
        }

        public int ThrowNo
        {
            get { return throw_no; }
            set { throw_no = value; }
        }

        public bool ExtractIsSuccess
        {
            get { return extractIsSuccess; }
            set { extractIsSuccess = value; }
        }

        public bool CacheData
        {
            get { return cacheData; }
            set { cacheData = value; }
        }

        /// <summary>
        /// Changing this redirects all later WriteToLog output. CreateLogName sets a fixed
        /// alternative path.
        /// </summary>
        public string LogName
        {
            get { return logName; }
            set { logName = value; }
        }

        public string YearLimit
        {
            get { return yearLimit; }
            set { yearLimit = value; }
        }

        public string LiveUsername
        {
            get { return liveUsername; }
            set { liveUsername = value; }
        }

        /// <summary>
        /// Plain live password. WriteConfig saves LiveEncryptedPassword instead, so a new value set
        /// here is not kept unless the encrypted form is updated too.
        /// </summary>
        public string LivePassword
        {
            get { return livePassword; }
            set { livePassword = value; }
        }

        public string LiveEncryptedPassword
        {
            get { return liveEncryptedPassword; }
            set { liveEncryptedPassword = value; }
        }

        /// <summary>
        /// Saved back by WriteConfig as its integer text. Whatever was read, including a zero from
        /// unreadable input, is written out again.
        /// </summary>
        public int LivePort
        {
            get { return livePort; }
            set { livePort = value; }
        }
        #endregion

        #region GROUPS

        /// <summary>
        /// Its Name becomes the prefix of the output root element in OpenXMLTextWriter, so it must
        /// be assigned before the XML writer is opened.
        /// </summary>
        public WelsaNo.MIS.MISApplication MISApplication
        {
            get { return misApplication; }
            set { misApplication = value; }
        }

        public global::MISExtractor.Groups.MISAddress Addresses
        {
            get { return addresses; }
            set { addresses = value; }
        }

        public global::MISExtractor.Groups.MISAspect Aspects
        {
            get { return aspects; }
            set { aspects = value; }
        }

        public global::MISExtractor.Groups.MISAttendanceSummary AttendanceSummary
        {
            get { return attendanceSummary; }
            set { attendanceSummary = value; }
        }

        public global::MISExtractor.Groups.MISAttendanceLesson AttendanceLessons
        {
            get { return attendanceLessons; }
            set { attendanceLessons = value; }
        }

        public global::MISExtractor.Groups.MISAttendanceReg AttendanceReg
        {
            get { return attendanceReg; }
            set { attendanceReg = value; }
        }

        /// <summary>
        /// Negative and positive behaviour share the MISBehaviour type but live in separate fields,
        /// so assigning one never affects the other.
        /// </summary>
        public global::MISExtractor.Groups.MISBehaviour NegativeBehaviour
        {
            get { return negativeBehaviour; }
            set { negativeBehaviour = value; }
        }

        public global::MISExtractor.Groups.MISBehaviour PositiveBehaviour
        {
            get { return positiveBehaviour; }
            set { positiveBehaviour = value; }
        }

        public global::MISExtractor.Groups.MISClasses Classes
        {
            get { return classes; }
            set { classes = value; }
        }

        public global::MISExtractor.Groups.MISClassPeriod ClassPeriod
        {
            get { return classPeriod; }
            set { classPeriod = value; }
        }

        public global::MISExtractor.Groups.MISDayEvents DayEvents
        {
            get { return dayEvents; }
            set { dayEvents = value; }
        }

        public global::MISExtractor.Groups.MISDiary Diary
        {
            get { return diary; }
            set { diary = value; }
        }

        public global::MISExtractor.Groups.MISGrades Grades
        {
            get { return grades; }
            set { grades = value; }
        }

        public global::MISExtractor.Groups.MISGradesetHistory GradesetHistory
        {
            get { return gradesetHistory; }
            set { gradesetHistory = value; }
        }

        public global::MISExtractor.Groups.MISGradesets Gradesets
        {
            get { return gradesets; }
            set { gradesets = value; }
        }

        public global::MISExtractor.Groups.MISLessonCodes LessonCodes
        {
            get { return lessonCodes; }
            set { lessonCodes = value; }
        }

        public global::MISExtractor.Groups.MISMembers Members
        {
            get { return members; }
            set { members = value; }
        }

        public global::MISExtractor.Groups.MISParents Parents
        {
            get { return parents; }
            set { parents = value; }
        }

        public global::MISExtractor.Groups.MISPeriodEvents PeriodEvents
        {
            get { return periodEvents; }
            set { periodEvents = value; }
        }

        public global::MISExtractor.Groups.MISPeriodInstances PeriodInstances
        {
            get { return periodInstances; }
            set { periodInstances = value; }
        }

        public global::MISExtractor.Groups.MISPupils Pupils
        {
            get { return pupils; }
            set { pupils = value; }
        }

        public global::MISExtractor.Groups.MISReg Registration
        {
            get { return registration; }
            set { registration = value; }
        }

        public global::MISExtractor.Groups.MISResults Results
        {
            get { return results; }
            set { results = value; }
        }

        public global::MISExtractor.Groups.MISRooms Rooms
        {
            get { return rooms; }
            set { rooms = value; }
        }

        public global::MISExtractor.Groups.MISSenNeeds SenNeeds
        {
            get { return senNeeds; }
            set { senNeeds = value; }
        }

        public global::MISExtractor.Groups.MISSession Sessions
        {
            get { return sessions; }
            set { sessions = value; }
        }

        public global::MISExtractor.Groups.MISStaff Staff
        {
            get { return staff; }
            set { staff = value; }
        }

        public global::MISExtractor.Groups.MISSubjects Subjects
        {
            get { return subjects; }
            set { subjects = value; }
        }

        public global::MISExtractor.Groups.MISTeachers Teachers
        {
            get { return teachers; }
            set { teachers = value; }
        }

        public global::MISExtractor.Groups.MISTimetableModels TimetableModels
        {
            get { return timetableModels; }
            set { timetableModels = value; }
        }

        public global::MISExtractor.Groups.MISMarksheets Marksheets
        {
            get { return marksheets; }
            set { marksheets = value; }
        }

        public global::MISExtractor.Groups.MISTemplates Templates
        {
            get { return templates; }
            set { templates = value; }
        }

        public global::MISExtractor.Groups.MISResultSets Resultsets
        {
            get { return resultsets; }
            set { resultsets = value; }
        }

        public global::MISExtractor.Groups.MISTALink TALink
        {
            get { return taLink; }
            set { taLink = value; }
        }

        public global::MISExtractor.Groups.MISTMLink TMLink
        {
            get { return tmLink; }
            set { tmLink = value; }
        }
        #endregion

        #region PASSWORD/KEY VARIABLES
        /// <summary>
        /// Get-only, so the key comes from the field initialiser alone. The readers use it to
        /// decrypt, and WriteConfig uses it to encrypt the OAuth keys. A different key would no
        /// longer decode values already in the config.
        /// </summary>
        internal string PasswordKey
        {
            get { return passwordKey; }
        }

        internal string LivePasswordKey
        {
            get { return livePasswordKey; }
        }

        internal string EncryptionKey
        {
            get { return encryptionKey; }
        }
        #endregion

        #region XML VARIABLES
        /// <summary>
        /// A writer assigned here replaces the one from OpenXMLTextWriter without closing it.
        /// CloseXMLTextWriter acts on whichever writer is stored at the time.
        /// </summary>
        public XmlTextWriter XMLTextWriter
        {
            get { return xmlTextWriter; }
            set { xmlTextWriter = value; }
        }

        /// <summary>
        /// Get-only. The output name can be changed only inside this class.
        /// </summary>
        public string ThrowXMLFilename
        {
            get { return throwXMLFilename; }
        }

        public TextWriter DebugTextWriter
        {
            get { return debugTextWriter; }
            set { debugTextWriter = value; }
        }

        public string DebugFilename
        {
            get { return debugFilename; }
        }
        #endregion

        #region PROCESS VARIABLES
        /// <summary>
        /// Starts false and is changed only by callers through this setter.
        /// </summary>
        public bool ThrowSuccess
        {
            get { return throwSuccess; }
            set { throwSuccess = value; }
        }

        public bool PreRequirementsSuccess
        {
            get { return preRequirementsSuccess; }
            set { preRequirementsSuccess = value; }
        }

        public bool PostRequirementsSuccess
        {
            get { return postRequirementsSuccess; }
            set { postRequirementsSuccess = value; }
        }
        #endregion

        #region DATABASE VARIABLES
        public string FrogServer
        {
            get { return frogServer; }
            set { frogServer = value; }
        }

        public string DSN
        {
            get { return dsn; }
            set { dsn = value; }
        }

        public string SimsServer
        {
            get { return simsServer; }
            set { simsServer = value; }
        }

        public string DatabaseName
        {
            get { return databaseName; }
            set { databaseName = value; }
        }

        public string UserID
        {
            get { return userID; }
            set { userID = value; }
        }

        /// <summary>
        /// The exact text WriteConfig puts in the password element. It is not produced by
        /// encrypting Password, so the two can drift apart when only one is set.
        /// </summary>
        public string EncryptedPassword
        {
            get { return encryptedPassword; }
            set { encryptedPassword = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// Neither reader sets this, so it holds only what callers assign.
        /// </summary>
        public string AcademicYear
        {
            get { return academicYear; }
            set { academicYear = value; }
        }

        public string DatabasePrefix
        {
            get { return databasePrefix; }
            set { databasePrefix = value; }
        }

        /// <summary>
        /// Read from simslocation by both readers and written back by WriteConfig.
        /// </summary>
        public string SimsLocation
        {
            get { return simsLocation; }
            set { simsLocation = value; }
        }

        /// <summary>
        /// Read from leacode by both readers but not written by WriteConfig. A value set here never
        /// reaches the saved file; the element keeps its old text.
        /// </summary>
        public string LEACode
        {
            get { return leaCode; }
            set { leaCode = value; }
        }

        public string SchoolCode
        {
            get { return schoolCode; }
            set { schoolCode = value; }
        }

        /// <summary>
        /// Plain key text. WriteConfig encrypts it with PasswordKey when it is non-empty, and
        /// writes an empty element when it is empty.
        /// </summary>
        public string OAuthPrivateKey
        {
            get { return oauth_private_key; }
            set { oauth_private_key = value; }
        }

        public string OAuthPublicKey
        {
            get { return oauth_public_key; }
            set { oauth_public_key = value; }
        }
        #endregion

        #region CONFIG VARIABLES
        /// <summary>
        /// No config element sets or saves this. It holds only what callers assign.
        /// </summary>
        public bool AttendanceOnly
        {
            get { return attendanceOnly; }
            set { attendanceOnly = value; }
        }

        public bool BypassProxy
        {
            get { return bypassProxy; }
            set { bypassProxy = value; }
        }

        public bool SaveThrowFile
        {
            get { return saveThrowFile; }
            set { saveThrowFile = value; }
        }

        /// <summary>
        /// Read from the merge element and saved back. bool.TryParse turns unreadable text into
        /// false.
        /// </summary>
        public bool Merge
        {
            get { return merge; }
            set { merge = value; }
        }

        public bool MergeMaster
        {
            get { return mergeMaster; }
            set { mergeMaster = value; }
        }

        public string GroupSuffix
        {
            get { return groupSuffix; }
            set { groupSuffix = value; }
        }

        /// <summary>
        /// Raw period text. PositiveBehaviourDateFrom interprets it afresh on each call, so a new
        /// value takes effect on the next call.
        /// </summary>
        public string PositiveBehaviourFrom
        {
            get { return positiveBehaviourFrom; }
            set { positiveBehaviourFrom = value; }
        }

        public string NegativeBehaviourFrom
        {
            get { return negativeBehaviourFrom; }
            set { negativeBehaviourFrom = value; }
        }

        public string StudentProfile
        {
            get { return studentProfile; }
            set { studentProfile = value; }
        }

        public bool UseSSL
        {
            get { return useSSL; }
            set { useSSL = value; }
        }

        /// <summary>
        /// Only stored and saved here. The DateTime parsing in this class uses the current culture
        /// whatever this flag says.
        /// </summary>
        public bool UseUSDateFormat
        {
            get { return useUSDateFormat; }
            set { useUSDateFormat = value; }
        }

        /// <summary>
        /// Both readers fill this and WriteConfig saves it using the current culture's default date
        /// format.
        /// </summary>
        public System.DateTime DocumentsFrom
        {
            get { return documentsFrom; }
            set { documentsFrom = value; }
        }

        public bool ExtractEmptyDocumentStatus
        {
            get { return extract_empty_document_status; }
            set { extract_empty_document_status = value; }
        }

        public bool DebugApplication
        {
            get { return debugApplication; }
            set { debugApplication = value; }
        }

        public bool HistoricalAttendance
        {
            get { return historicalAttendance; }
            set { historicalAttendance = value; }
        }

        public bool IsHistoricalAttendance
        {
            get { return isHistoricalAttendance; }
            set { isHistoricalAttendance = value; }
        }

        /// <summary>
        /// Set only through this property. No config element reads or saves it.
        /// </summary>
        public bool IsFullHistoricalAttendance
        {
            get { return isFullHistoricalAttendance; }
            set { isFullHistoricalAttendance = value; }
        }

        public bool IsDebug
        {
            get { return isDebug; }
            set { isDebug = value; }
        }

        public bool UseAttendanceSummaryCode
        {
            get { return useAttendanceSummaryCode; }
            set { useAttendanceSummaryCode = value; }
        }

        /// <summary>
        /// Saved back by WriteConfig exactly as held. ReadConfig replaces unreadable or MinValue
        /// text with the academic year start, but only if the element exists.
        /// </summary>
        public DateTime AttendanceStart
        {
            get { return attendanceStart; }
            set { attendanceStart = value; }
        }

        public DateTime AttendanceFrom
        {
            get { return attendanceFrom; }
            set { attendanceFrom = value; }
        }

        public DateTime AttendanceTo
        {
            get { return attendanceTo; }
            set { attendanceTo = value; }
        }

        /// <summary>
        /// If this is still MinValue when WriteConfig runs, WriteConfig stores yesterday at
        /// midnight here as well as in the file.
        /// </summary>
        public DateTime AttendanceFromNew
        {
            get { return attendanceFromNew; }
            set { attendanceFromNew = value; }
        }

        public DateTime AttendanceToNew
        {
            get { return attendanceToNew; }
            set { attendanceToNew = value; }
        }

        public DateTime AttendanceLesStart
        {
            get { return attendanceLesStart; }
            set { attendanceLesStart = value; }
        }

        public DateTime AttendanceLesFrom
        {
            get { return attendanceLesFrom; }
            set { attendanceLesFrom = value; }
        }

        public DateTime AttendanceLesTo
        {
            get { return attendanceLesTo; }
            set { attendanceLesTo = value; }
        }

        public DateTime AttendanceLesFromNew
        {
            get { return attendanceLesFromNew; }
            set { attendanceLesFromNew = value; }
        }

        public DateTime AttendanceLesToNew
        {
            get { return attendanceLesToNew; }
            set { attendanceLesToNew = value; }
        }

        public DateTime AttendanceRegStart
        {
            get { return attendanceRegStart; }
            set { attendanceRegStart = value; }
        }

        public DateTime AttendanceRegFrom
        {
            get { return attendanceRegFrom; }
            set { attendanceRegFrom = value; }
        }

        public DateTime AttendanceRegTo
        {
            get { return attendanceRegTo; }
            set { attendanceRegTo = value; }
        }

        public DateTime AttendanceRegFromNew
        {
            get { return attendanceRegFromNew; }
            set { attendanceRegFromNew = value; }
        }

        /// <summary>
        /// Like the From values, WriteConfig fills this with yesterday at midnight when it is
        /// unset. Reading it after a save gives that default.
        /// </summary>
        public DateTime AttendanceRegToNew
        {
            get { return attendanceRegToNew; }
            set { attendanceRegToNew = value; }
        }
        #endregion

        #region XML GROUPS VARIABLES
        /// <summary>
        /// The XML* properties return the same constant strings that ReadConfig matches. Code that
        /// names output groups with them stays consistent with the config groups.
        /// </summary>
        public string XMLAddresses
        {
            get { return xmlAddresses; }
        }

        public string XMLAspects
        {
            get { return xmlAspects; }
        }

        public string XMLAttendanceSummary
        {
            get { return xmlAttendanceSummary; }
        }

        public string XMLAttendanceLessons
        {
            get { return xmlAttendanceLessons; }
        }

        public string XMLAttendanceReg
        {
            get { return xmlAttendanceReg; }
        }

        public string XMLPositiveBehaviour
        {
            get { return xmlPositiveBehaviour; }
        }

        public string XMLNegativeBehaviour
        {
            get { return xmlNegativeBehaviour; }
        }

        public string XMLClasses
        {
            get { return xmlClasses; }
        }

        public string XMLClassPeriod
        {
            get { return xmlClassPeriod; }
        }

        public string XMLDayEvents
        {
            get { return xmlDayEvents; }
        }

        public string XMLDiary
        {
            get { return xmlDiary; }
        }

        public string XMLGrades
        {
            get { return xmlGrades; }
        }

        public string XMLGradesetHistory
        {
            get { return xmlGradesetHistory; }
        }

        public string XMLGradesets
        {
            get { return xmlGradesets; }
        }

        public string XMLInfo
        {
            get { return xmlInfo; }
        }

        public string XMLLessonCodes
        {
            get { return xmlLessonCodes; }
        }

        public string XMLMembers
        {
            get { return xmlMembers; }
        }

        public string XMLParents
        {
            get { return xmlParents; }
        }

        public string XMLPreAdminParents
        {
            get { return xmlPreAdminParents; }
        }

        public string XMLParentsHomeEmail
        {
            get { return xmlParentsHomeEmail; }
        }

        public string XMLParentsWorkEmail
        {
            get { return xmlParentsWorkEmail; }
        }

        public string XMLParentsHomeTel
        {
            get { return xmlParentsHomeTel; }
        }

        public string XMLParentsMainTel
        {
            get { return xmlParentsMainTel; }
        }

        public string XMLParentsMobile
        {
            get { return xmlParentsMobile; }
        }

        public string XMLPeriodEvents
        {
            get { return xmlPeriodEvents; }
        }

        public string XMLPeriodInstances
        {
            get { return xmlPeriodInstances; }
        }

        public string XMLPupilPhotos
        {
            get { return xmlPupilPhotos; }
        }

        public string XMLPupils
        {
            get { return xmlPupils; }
        }

        public string XMLGuestPupils
        {
            get { return xmlGuestPupils; }
        }

        public string XMLPreAdminPupils
        {
            get { return xmlPreAdminPupils; }
        }

        public string XMLReg
        {
            get { return xmlReg; }
        }

        public string XMLResults
        {
            get { return xmlResults; }
        }

        public string XMLRooms
        {
            get { return xmlRooms; }
        }

        public string XMLSenNeeds
        {
            get { return xmlSenNeeds; }
        }

        public string XMLStaff
        {
            get { return xmlStaff; }
        }

        public string XMLSubjects
        {
            get { return xmlSubjects; }
        }

        public string XMLTeachers
        {
            get { return xmlTeachers; }
        }

        public string XMLTimetableModels
        {
            get { return xmlTimetableModels; }
        }

        /// <summary>
        /// Returns "Version", the Group value that sets retrieveVersion.
        /// </summary>
        public string XMLVersion
        {
            get { return xmlVersion; }
        }

        public string XMLTemplates
        {
            get { return xmlTemplates; }
        }

        public string XMLResultsets
        {
            get { return xmlResultsets; }
        }

        public string XMLMarksheets
        {
            get { return xmlMarksheets; }
        }
        #endregion

        #region INFO VARIABLES
        /// <summary>
        /// Get-only. It is set only by ReadConfig, from a Data element whose Group is "Addresses".
        /// </summary>
        public bool RetrieveAddresses
        {
            get { return retrieveAddresses; }
        }

        public bool RetrieveAspects
        {
            get { return retrieveAspects; }
        }

        public bool RetrieveAttendanceSummary
        {
            get { return retrieveAttendanceSummary; }
        }

        public bool RetrieveAttendanceLessons
        {
            get { return retrieveAttendanceLessons; }
        }

        public bool RetrieveAttendanceReg
        {
            get { return retrieveAttendanceReg; }
        }

        public bool RetrievePositiveBehaviour
        {
            get { return retrievePositiveBehaviour; }
        }

        public bool RetrieveNegativeBehaviour
        {
            get { return retrieveNegativeBehaviour; }
        }

        public bool RetrieveClasses
        {
            get { return retrieveClasses; }
        }

        public bool RetrieveClassPeriod
        {
            get { return retrieveClassPeriod; }
        }

        public bool RetrieveDayEvents
        {
            get { return retrieveDayEvents; }
        }

        public bool RetrieveDiary
        {
            get { return retrieveDiary; }
        }

        public bool RetrieveGrades
        {
            get { return retrieveGrades; }
        }

        public bool RetrieveGradesetHistory
        {
            get { return retrieveGradesetHistory; }
        }

        public bool RetrieveGradesets
        {
            get { return retrieveGradesets; }
        }

        public bool RetrieveInfo
        {
            get { return retrieveInfo; }
        }

        public bool RetrieveLessonCodes
        {
            get { return retrieveLessonCodes; }
        }

        public bool RetrieveMembers
        {
            get { return retrieveMembers; }
        }

        public bool RetrieveParents
        {
            get { return retrieveParents; }
        }

        public bool RetrievePreAdminParents
        {
            get { return retrievePreAdminParents; }
        }

        /// <summary>
        /// This switch has a setter, so callers can override what the config said. A later
        /// ReadConfig overwrites it again only if the file contains the matching group.
        /// </summary>
        public bool RetrieveParentsHomeEmail
        {
            get { return retrieveParentsHomeEmail; }
            set { retrieveParentsHomeEmail = value; }
        }

        public bool RetrieveParentsWorkEmail
        {
            get { return retrieveParentsWorkEmail; }
            set { retrieveParentsWorkEmail = value; }
        }

        public bool RetrieveParentsHomeTel
        {
            get { return retrieveParentsHomeTel; }
            set { retrieveParentsHomeTel = value; }
        }

        public bool RetrieveParentsMainTel
        {
            get { return retrieveParentsMainTel; }
            set { retrieveParentsMainTel = value; }
        }

        public bool RetrieveParentsMobile
        {
            get { return retrieveParentsMobile; }
            set { retrieveParentsMobile = value; }
        }

        public bool RetrievePeriodEvents
        {
            get { return retrievePeriodEvents; }
        }

        public bool RetrievePeriodInstances
        {
            get { return retrievePeriodInstances; }
        }

        /// <summary>
        /// Can be switched on or off by callers after ReadConfig. ReadConfig sets it only from a
        /// Data group named "PupilPhotos".
        /// </summary>
        public bool RetrievePupilPhotos
        {
            get { return retrievePupilPhotos; }
            set { retrievePupilPhotos = value; }
        }

        public bool RetrievePupils
        {
            get { return retrievePupils; }
        }

        public bool RetrieveGuestPupils
        {
            get { return retrieveGuestPupils; }
        }

        public bool RetrievePreAdminPupils
        {
            get { return retrievePreAdminPupils; }
        }

        public bool RetrieveReg
        {
            get { return retrieveReg; }
        }

        public bool RetrieveResults
        {
            get { return retrieveResults; }
        }

        public bool RetrieveRooms
        {
            get { return retrieveRooms; }
        }

        public bool RetrieveSenNeeds
        {
            get { return retrieveSenNeeds; }
        }

        public bool RetrieveStaff
        {
            get { return retrieveStaff; }
        }

        public bool RetrieveSubjects
        {
            get { return retrieveSubjects; }
        }

        public bool RetrieveTeachers
        {
            get { return retrieveTeachers; }
        }

        public bool RetrieveTimetableModels
        {
            get { return retrieveTimetableModels; }
        }

        public bool RetrieveVersion
        {
            get { return retrieveVersion; }
        }

        /// <summary>
        /// Get-only. It is set by ReadConfig from the "Marksheets" group.
        /// </summary>
        public bool RetrieveMarksheets
        {
            get { return retrieveMarksheets; }
        }

        public bool RetrieveResultsets
        {
            get { return retrieveResultsets; }
        }

        public bool RetrieveTemplates
        {
            get { return retrieveTemplates; }
        }

        #endregion

        #region BEHAVIOUR DATE FUNCTIONS
        /// <summary>
        /// Turns a period phrase into a start date counted back from now. For example, "2 Weeks"
        /// becomes "2weeks", which gives the current time minus 14 days. Unrecognised phrases give
        /// the academic year start.
        /// </summary>
        private DateTime BehaviourDateFrom(string sFrom)
        {
            // Starts from the current local date and time. The result keeps the time of day, and
            // two calls a moment apart differ.
            DateTime DateFrom = System.DateTime.Now;

            // Lowercasing and dropping spaces make "1 Month", "1month" and "1 MONTH" the same key.
            // A null argument throws at this point.
            sFrom = sFrom.ToLower();
            sFrom = sFrom.Replace(" ", "");

            switch (sFrom)
            {
                case "1week":
                    DateFrom = DateFrom.AddDays(-7);
                    break;
                case "2weeks":
                    DateFrom = DateFrom.AddDays(-14);
                    break;
                case "1month":
                    // AddMonths clamps the day. One month back from the 31st, when the previous
                    // month has 30 days, lands on the 30th.
                    DateFrom = DateFrom.AddMonths(-1);
                    break;
                case "3months":
                    DateFrom = DateFrom.AddMonths(-3);
                    break;
                case "6months":
                    DateFrom = DateFrom.AddMonths(-6);
                    break;
                default:
                    // Any other text, including an empty string, falls back to the academic year
                    // start from WelsaNo.School. An unrecognised setting therefore does not fail.
                    DateFrom = WelsaNo.School.Get().AcademicYearStart();
                    break;
            }

            return DateFrom;
        }

        public DateTime PositiveBehaviourDateFrom()
        {
            return BehaviourDateFrom(positiveBehaviourFrom);
        }

        /// <summary>
        /// The window always ends at the moment of the call. A From and a To fetched separately are
        /// not taken at exactly the same instant.
        /// </summary>
        public DateTime PositiveBehaviourDateTo()
        {
            return DateTime.Now;
        }

        public DateTime NegativeBehaviourDateFrom()
        {
            return BehaviourDateFrom(negativeBehaviourFrom);
        }

        /// <summary>
        /// Same as PositiveBehaviourDateTo: the current local time at the call.
        /// </summary>
        public DateTime NegativeBehaviourDateTo()
        {
            return DateTime.Now;
        }
        #endregion

        #region PRIVATE VARIABLES

        /// <summary>
        /// Default file for ReadConfig() and WriteConfig(). A new value affects only the calls made
        /// after it is set.
        /// </summary>
        public string ConfigName
        {
            get { return configName; }
            set { configName = value; }
        }
        #endregion

        #region PUBLIC FUNCTIONS

        /// <summary>
        /// Encodes two characters as percent escapes and spells out ampersands as "and". For
        /// example, "A+B &amp; C*" becomes "A%2BB and C%2A". A null input throws at the first
        /// Replace.
        /// </summary>
        public string CleanData(string data)
        {
            // The percent escapes contain no ampersand, so doing these first cannot feed the
            // ampersand replacements below.
            data = data.Replace("*", "%2A");
            data = data.Replace("+", "%2B");

            // The escaped form must be replaced before the bare ampersand. If the order were
            // swapped, "&amp;" would become "andamp;" instead of "and".
            data = data.Replace("&amp;", "and");
            data = data.Replace("&", "and");

            return data;
        }

        /// <summary>
        /// Reads only the connection, login and option elements. It skips the behaviour periods,
        /// the attendance windows and the Data groups that ReadConfig also handles.
        /// </summary>
        public void ReadBasicConfig(string path, string configFile)
        {
            try
            {
                XmlDocument xmlReadDoc = new XmlDocument();
                // path and configFile are joined by plain concatenation, so path needs its own
                // trailing separator. "Data/" with "config.xml" loads Data/config.xml, but "Data"
                // would load Dataconfig.xml.
                xmlReadDoc.Load(path + configFile);

                // Only the first Config element is read. If there is none, the indexer returns
                // null and ChildNodes throws. The catch logs that, and every field stays
                // unchanged.
                XmlNodeList groupNodes = xmlReadDoc.GetElementsByTagName("Config");
                XmlNodeList xnodeList = groupNodes[0].ChildNodes;


                // Scratch result shared by the testsuccess and documentsfrom cases. It is reset by
                // each TryParse that uses it.
                bool success = false;

                foreach (XmlNode xNode in xnodeList)
                {
                    // Element names match case-insensitively through ToLower, so "SimsServer" and
                    // "simsserver" are the same. Unknown names are skipped, and a repeated element
                    // overwrites the value from an earlier one.
                    switch (xNode.Name.ToLower())
                    {
                        case "leacode":
                            this.leaCode = xNode.InnerText;
                            break;

                        case "schoolcode":
                            this.schoolCode = xNode.InnerText;
                            break;
                        case "simslocation":
                            this.simsLocation = xNode.InnerText;
                            break;
                        case "testsuccess":
                            // bool.TryParse ignores case and surrounding white space, so " True "
                            // reads as true. Anything else gives false.
                            bool.TryParse(xNode.InnerText, out success);
                            this.testSuccessful = success;
                            break;
                        case "username":
                            this.userID = xNode.InnerText;
                            break;
                        case "simsdatabase":
                            this.databaseName = xNode.InnerText;
                            break;
                        case "simsserver":
                            this.simsServer = xNode.InnerText;
                            break;
                        case "password":
                            // The encrypted text is kept even when empty, but decryption runs only
                            // for non-empty text. An empty element leaves the previous plain
                            // password in place.
                            this.encryptedPassword = xNode.InnerText;

                            if (this.encryptedPassword.Length > 0)
                            {
                                // Global.Get() here returns this same instance, because the
                                // private constructor allows no other.
                                this.password = Decryptor.Get().Decrypt(xNode.InnerText, Global.Get().PasswordKey);
                            }

                            break;

                        case "oauthprivate":
                            // An empty element leaves any earlier private key untouched. No
                            // encrypted copy is kept, so only the decrypted value survives.
                            string encryptedPrivateKey = xNode.InnerText;

                            if (encryptedPrivateKey.Length > 0)
                            {
                                this.oauth_private_key = Decryptor.Get().Decrypt(encryptedPrivateKey, Global.Get().PasswordKey);
                            }
                            break;

                        case "oauthpublic":
                            string encryptedPublicKey = xNode.InnerText;

                            if (encryptedPublicKey.Length > 0)
                            {
                                this.oauth_public_key = Decryptor.Get().Decrypt(encryptedPublicKey, Global.Get().PasswordKey);
                            }
                            break;

                        case "frogserver":
                            this.frogServer = xNode.InnerText;
                            break;
                        case "liveusername":
                            this.liveUsername = xNode.InnerText;
                            break;
                        case "livepassword":
                            this.liveEncryptedPassword = xNode.InnerText;

                            if (this.liveEncryptedPassword.Length > 0)
                            {
                                // The live password uses LivePasswordKey. A value encrypted with
                                // the other key would not decode to the same text.
                                this.livePassword = Decryptor.Get().Decrypt(xNode.InnerText, Global.Get().LivePasswordKey);
                            }

                            break;
                        case "liveport":
                            // TryParse writes straight into the field. Text such as "80a" sets
                            // livePort to 0 instead of keeping the earlier port.
                            int.TryParse(xNode.InnerText, out this.livePort);
                            break;

                        case "bypassproxy":
                            // Writing through out means an unreadable value turns the option off
                            // rather than keeping its previous setting.
                            bool.TryParse(xNode.InnerText, out this.bypassProxy);
                            break;

                        case "attendancesummarycode":
                            bool.TryParse(xNode.InnerText, out this.useAttendanceSummaryCode);
                            break;

                        case "savethrowfile":
                            bool.TryParse(xNode.InnerText, out this.saveThrowFile);
                            break;

                        case "merge":
                            bool.TryParse(xNode.InnerText, out this.merge);
                            break;

                        case "mergemaster":
                            bool.TryParse(xNode.InnerText, out this.mergeMaster);
                            break;

                        case "groupsuffix":
                            this.groupSuffix = xNode.InnerText;
                            break;

                        case "studentprofile":
                            this.studentProfile = xNode.InnerText;
                            break;

                        case "historicalattendance":
                            bool.TryParse(xNode.InnerText, out this.historicalAttendance);
                            break;

                        case "usessl":
                            bool.TryParse(xNode.InnerText, out this.useSSL);
                            break;

                        case "useusdateformat":
                            bool.TryParse(xNode.InnerText, out this.useUSDateFormat);
                            break;

                        case "documentsfrom":
                            // Parsing follows the current culture. On failure TryParse stores
                            // MinValue, which the next step replaces with the built-in default.
                            success = DateTime.TryParse(xNode.InnerText, out this.documentsFrom);

                            if (success == false)
                                this.documentsFrom = new System.DateTime(2010, 9, 1);
                            break;

                        case "emptydocumentstatus":
                            bool.TryParse(xNode.InnerText, out this.extract_empty_document_status);
                            break;
                    }
                }

                // Drops the document reference and forces a blocking garbage collection. Both
                // steps are inside the try, so they run only when the whole read succeeds.
                xmlReadDoc = null;

                GC.Collect();
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown. A caller cannot tell a failed read
                // from a good one except through the log, and fields read before the failure keep
                // their new values.
                Global.Get().WriteToLog(ex);
            }
        }

        public void ReadConfig()
        {
            // Uses the current ConfigName, so setting ConfigName first changes which file this
            // reads.
            ReadConfig(ConfigName);
        }

        /// <summary>
        /// Two passes: first the children of the first Config element set the fields, then every
        /// Data element in the document sets a retrieve switch. A failure in the first pass skips
        /// the second entirely.
        /// </summary>
        public void ReadConfig(string configFile)
        {
            try
            {
                XmlDocument xmlReadDoc = new XmlDocument();
                // configFile is used as given, relative to the working directory. No folder is
                // prefixed, unlike ReadBasicConfig.
                xmlReadDoc.Load(configFile);

                XmlNodeList groupNodes = xmlReadDoc.GetElementsByTagName("Config");
                XmlNodeList xnodeList = groupNodes[0].ChildNodes;


                Boolean success = false;

                foreach (XmlNode xNode in xnodeList)
                {
                    // Same case-insensitive matching as ReadBasicConfig, with extra cases for the
                    // behaviour periods and the three attendance windows.
                    switch (xNode.Name.ToLower())
                    {
                        case "leacode":
                            this.leaCode = xNode.InnerText;
                            break;

                        case "schoolcode":
                            this.schoolCode = xNode.InnerText;
                            break;
                        case "simslocation":
                            this.simsLocation = xNode.InnerText;
                            break;
                        case "testsuccess":
                            bool.TryParse(xNode.InnerText, out success);
                            this.testSuccessful = success;
                            break;
                        case "username":
                            this.userID = xNode.InnerText;
                            break;
                        case "simsdatabase":
                            this.databaseName = xNode.InnerText;
                            break;
                        case "simsserver":
                            this.simsServer = xNode.InnerText;
                            break;
                        case "password":
                            this.encryptedPassword = xNode.InnerText;

                            if (this.encryptedPassword.Length > 0)
                            {
                                this.password = Decryptor.Get().Decrypt(xNode.InnerText, Global.Get().PasswordKey);
                            }

                            break;

                        case "oauthprivate":
                            string encryptedPrivateKey = xNode.InnerText;

                            if (encryptedPrivateKey.Length > 0)
                            {
                                this.oauth_private_key = Decryptor.Get().Decrypt(encryptedPrivateKey, Global.Get().PasswordKey);
                            }
                            break;

                        case "oauthpublic":
                            string encryptedPublicKey = xNode.InnerText;

                            if (encryptedPublicKey.Length > 0)
                            {
                                this.oauth_public_key = Decryptor.Get().Decrypt(encryptedPublicKey, Global.Get().PasswordKey);
                            }
                            break;

                        case "frogserver":
                            this.frogServer = xNode.InnerText;
                            break;
                        case "liveusername":
                            this.liveUsername = xNode.InnerText;
                            break;
                        case "livepassword":
                            this.liveEncryptedPassword = xNode.InnerText;

                            if (this.liveEncryptedPassword.Length > 0)
                            {
                                this.livePassword = Decryptor.Get().Decrypt(xNode.InnerText, Global.Get().LivePasswordKey);
                            }

                            break;
                        case "liveport":
                            int.TryParse(xNode.InnerText, out this.livePort);
                            break;

                        case "bypassproxy":
                            bool.TryParse(xNode.InnerText, out this.bypassProxy);
                            break;

                        case "attendancesummarycode":
                            bool.TryParse(xNode.InnerText, out this.useAttendanceSummaryCode);
                            break;

                        case "savethrowfile":
                            bool.TryParse(xNode.InnerText, out this.saveThrowFile);
                            break;

                        case "merge":
                            bool.TryParse(xNode.InnerText, out this.merge);
                            break;

                        case "mergemaster":
                            bool.TryParse(xNode.InnerText, out this.mergeMaster);
                            break;

                        case "groupsuffix":
                            this.groupSuffix = xNode.InnerText;
                            break;

                        case "studentprofile":
                            this.studentProfile = xNode.InnerText;
                            break;

                        case "historicalattendance":
                            bool.TryParse(xNode.InnerText, out this.historicalAttendance);
                            break;

                        case "usessl":
                            bool.TryParse(xNode.InnerText, out this.useSSL);
                            break;

                        case "useusdateformat":
                            bool.TryParse(xNode.InnerText, out this.useUSDateFormat);
                            break;

                        case "positivebehaviourfrom":
                            // Stored as raw text. An empty or unrecognised phrase is accepted here
                            // and only later becomes the academic year start in BehaviourDateFrom.
                            this.positiveBehaviourFrom = xNode.InnerText;
                            break;

                        case "negativebehaviourfrom":
                            this.negativeBehaviourFrom = xNode.InnerText;
                            break;

                        case "documentsfrom":
                            success = DateTime.TryParse(xNode.InnerText, out this.documentsFrom);

                            if (success == false)
                                this.documentsFrom = new System.DateTime(2010, 9, 1);
                            break;

                        case "emptydocumentstatus":
                            bool.TryParse(xNode.InnerText, out this.extract_empty_document_status);
                            break;

                        case "attendancestart":
                            // Unreadable text, or a value equal to MinValue, becomes the academic
                            // year start. If the element is missing, the field stays MinValue.
                            success = DateTime.TryParse(xNode.InnerText, out attendanceStart);

                            if (!success || this.attendanceStart == DateTime.MinValue)
                            {
                                this.attendanceStart = WelsaNo.School.Get().AcademicYearStart();
                            }
                            break;

                        case "attendancefrom":
                            // A From that fails to parse becomes the current date and time.
                            success = DateTime.TryParse(xNode.InnerText, out attendanceFrom);

                            if (!success || this.attendanceFrom == DateTime.MinValue)
                            {
                                this.attendanceFrom = System.DateTime.Now;
                            }
                            break;

                        case "attendanceto":
                            // A To that fails to parse becomes the current time minus one day. For
                            // a run at 10:00, the defaults are From today at 10:00 and To
                            // yesterday at 10:00.
                            success = DateTime.TryParse(xNode.InnerText, out attendanceTo);

                            if (!success || this.attendanceTo == DateTime.MinValue)
                            {
                                this.attendanceTo = System.DateTime.Now.AddDays(-1);
                            }
                            break;

                        case "attendancelesstart":
                            // The lesson window uses the same defaults as the summary window:
                            // academic year start, now, and now minus one day.
                            success = DateTime.TryParse(xNode.InnerText, out attendanceLesStart);

                            if (!success || this.attendanceLesStart == DateTime.MinValue)
                            {
                                this.attendanceLesStart = WelsaNo.School.Get().AcademicYearStart();
                            }
                            break;

                        case "attendancelesfrom":
                            success = DateTime.TryParse(xNode.InnerText, out attendanceLesFrom);

                            if (!success || this.attendanceLesFrom == DateTime.MinValue)
                            {
                                this.attendanceLesFrom = System.DateTime.Now;
                            }
                            break;

                        case "attendancelesto":
                            success = DateTime.TryParse(xNode.InnerText, out attendanceLesTo);

                            if (!success || this.attendanceLesTo == DateTime.MinValue)
                            {
                                this.attendanceLesTo = System.DateTime.Now.AddDays(-1);
                            }
                            break;

                        case "attendanceregstart":
                            // The registration window defaults the same way; only the element
                            // names differ.
                            success = DateTime.TryParse(xNode.InnerText, out attendanceRegStart);

                            if (!success || this.attendanceRegStart == DateTime.MinValue)
                            {
                                this.attendanceRegStart = WelsaNo.School.Get().AcademicYearStart();
                            }
                            break;

                        case "attendanceregfrom":
                            success = DateTime.TryParse(xNode.InnerText, out attendanceRegFrom);

                            if (!success || this.attendanceRegFrom == DateTime.MinValue)
                            {
                                this.attendanceRegFrom = System.DateTime.Now;
                            }
                            break;

                        case "attendanceregto":
                            success = DateTime.TryParse(xNode.InnerText, out attendanceRegTo);

                            if (!success || this.attendanceRegTo == DateTime.MinValue)
                            {
                                this.attendanceRegTo = System.DateTime.Now.AddDays(-1);
                            }
                            break;
                    }
                }

                // GetElementsByTagName searches the whole document, so Data elements are found at
                // any depth, not only under one parent.
                XmlNodeList nodeList = xmlReadDoc.GetElementsByTagName("Data");
                foreach (XmlNode node in nodeList)
                {
                    // A Data element without a Group attribute gives null, and reading Value
                    // throws. The catch ends the loop, so every later group keeps its earlier
                    // switch value.
                    XmlAttribute xAtt = node.Attributes["Group"];

                    // Matching is exact and case-sensitive against the constants. "pupils" would
                    // not set retrievePupils, and a repeated group takes the last element's value.
                    switch (xAtt.Value)
                    {
                        case xmlAddresses:
                            this.retrieveAddresses = ParseConfig(node);
                            break;
                        case xmlAspects:
                            this.retrieveAspects = ParseConfig(node);
                            break;
                        case xmlAttendanceSummary:
                            this.retrieveAttendanceSummary = ParseConfig(node);
                            break;
                        case xmlAttendanceLessons:
                            this.retrieveAttendanceLessons = ParseConfig(node);
                            break;
                        case xmlAttendanceReg:
                            this.retrieveAttendanceReg = ParseConfig(node);
                            break;
                        case xmlPositiveBehaviour:
                            this.retrievePositiveBehaviour = ParseConfig(node);
                            break;
                        case xmlNegativeBehaviour:
                            this.retrieveNegativeBehaviour = ParseConfig(node);
                            break;
                        case xmlClasses:
                            this.retrieveClasses = ParseConfig(node);
                            break;
                        case xmlClassPeriod:
                            this.retrieveClassPeriod = ParseConfig(node);
                            break;
                        case xmlDayEvents:
                            this.retrieveDayEvents = ParseConfig(node);
                            break;
                        case xmlDiary:
                            this.retrieveDiary = ParseConfig(node);
                            break;
                        case xmlGrades:
                            this.retrieveGrades = ParseConfig(node);
                            break;
                        case xmlGradesetHistory:
                            this.retrieveGradesetHistory = ParseConfig(node);
                            break;
                        case xmlGradesets:
                            this.retrieveGradesets = ParseConfig(node);
                            break;
                        case xmlInfo:
                            this.retrieveInfo = ParseConfig(node);
                            break;
                        case xmlLessonCodes:
                            this.retrieveLessonCodes = ParseConfig(node);
                            break;
                        case xmlMembers:
                            this.retrieveMembers = ParseConfig(node);
                            break;
                        case xmlParents:
                            this.retrieveParents = ParseConfig(node);
                            break;
                        case xmlPreAdminParents:
                            this.retrievePreAdminParents = ParseConfig(node);
                            break;
                        case xmlParentsHomeEmail:
                            this.retrieveParentsHomeEmail = ParseConfig(node);
                            break;
                        case xmlParentsWorkEmail:
                            this.retrieveParentsWorkEmail = ParseConfig(node);
                            break;
                        case xmlParentsHomeTel:
                            this.retrieveParentsHomeTel = ParseConfig(node);
                            break;
                        case xmlParentsMainTel:
                            this.retrieveParentsMainTel = ParseConfig(node);
                            break;
                        case xmlParentsMobile:
                            this.retrieveParentsMobile = ParseConfig(node);
                            break;
                        case xmlPeriodEvents:
                            this.retrievePeriodEvents = ParseConfig(node);
                            break;
                        case xmlPeriodInstances:
                            this.retrievePeriodInstances = ParseConfig(node);
                            break;
                        case xmlPupils:
                            this.retrievePupils = ParseConfig(node);
                            break;
                        case xmlPupilPhotos:
                            this.retrievePupilPhotos = ParseConfig(node);
                            break;
                        case xmlGuestPupils:
                            this.retrieveGuestPupils = ParseConfig(node);
                            break;
                        case xmlPreAdminPupils:
                            this.retrievePreAdminPupils = ParseConfig(node);
                            break;
                        case xmlReg:
                            this.retrieveReg = ParseConfig(node);
                            break;
                        case xmlResults:
                            this.retrieveResults = ParseConfig(node);
                            break;
                        case xmlRooms:
                            this.retrieveRooms = ParseConfig(node);
                            break;
                        case xmlSenNeeds:
                            this.retrieveSenNeeds = ParseConfig(node);
                            break;
                        case xmlStaff:
                            this.retrieveStaff = ParseConfig(node);
                            break;
                        case xmlSubjects:
                            this.retrieveSubjects = ParseConfig(node);
                            break;
                        case xmlTeachers:
                            this.retrieveTeachers = ParseConfig(node);
                            break;
                        case xmlTimetableModels:
                            this.retrieveTimetableModels = ParseConfig(node);
                            break;
                        case xmlVersion:
                            this.retrieveVersion = ParseConfig(node);
                            break;
                        case xmlResultsets:
                            this.retrieveResultsets = ParseConfig(node);
                            break;
                        case xmlMarksheets:
                            this.retrieveMarksheets = ParseConfig(node);
                            break;
                        case xmlTemplates:
                            this.retrieveTemplates = ParseConfig(node);
                            break;
                    }
                }

                // Reached only when both passes finish. The document is released and a full
                // collection forced, as in ReadBasicConfig.
                xmlReadDoc = null;

                GC.Collect();
            }
            catch (Exception ex)
            {
                // Logged and swallowed. Fields and switches already set before the failure keep
                // their new values.
                Global.Get().WriteToLog(ex);
            }
        }

        public void WriteConfig()
        {
            // Saves into the file named by configName and also makes the temporary copy.
            WriteConfig(configName);
        }

        public void WriteConfig(string filename)
        {
            // Defaults copy to true, so every save through this overload also writes the temporary
            // copy.
            WriteConfig(filename, true);
        }

        /// <summary>
        /// Edits an existing config in place. It loads the file, rewrites the text of the elements
        /// it recognises, saves, and can copy the result.
        /// </summary>
        public void WriteConfig(string filename, bool copy)
        {
            try
            {
                XmlDocument xmlWriteDoc = new XmlDocument();
                // The file must already exist. The method only edits elements it finds and never
                // creates any, so a setting whose element is missing is simply not saved.
                xmlWriteDoc.Load(filename);

                XmlNodeList nodeList = xmlWriteDoc.GetElementsByTagName("Config");
                XmlNodeList xnodeList = nodeList[0].ChildNodes;

                foreach (XmlNode node in xnodeList)
                {
                    // Elements not listed here, such as leacode, schoolcode and testsuccess, keep
                    // whatever text the file already had.
                    switch (node.Name.ToLower())
                    {
                        case "simslocation":
                            node.InnerText = simsLocation;
                            break;

                        case "username":
                            node.InnerText = userID;
                            break;

                        case "password":
                            // Saves the stored encrypted text, not a fresh encryption of Password.
                            node.InnerText = encryptedPassword;
                            break;

                        case "oauthprivate":
                            // The key is encrypted with PasswordKey on every save. An empty key
                            // writes an empty element, which ReadConfig then treats as leaving the
                            // key unchanged.
                            if (this.oauth_private_key.Length > 0)
                            {
                                node.InnerText = Encryptor.Get().Encrypt(this.oauth_private_key, Global.Get().PasswordKey);
                            }else{
                                node.InnerText = "";
                            }
                            break;

                        case "oauthpublic":   
                            if (this.oauth_public_key.Length > 0)
                            {
                                node.InnerText = Encryptor.Get().Encrypt(this.oauth_public_key, Global.Get().PasswordKey);
                            }
                            else
                            {
                                node.InnerText = "";
                            }
                            break;

                        case "simsserver":
                            node.InnerText = simsServer;
                            break;

                        case "simsdatabase":
                            node.InnerText = databaseName;
                            break;

                        case "frogserver":
                            node.InnerText = frogServer;
                            break;

                        case "liveusername":
                            node.InnerText = liveUsername;
                            break;

                        case "livepassword":
                            node.InnerText = liveEncryptedPassword;
                            break;

                        case "liveport":
                            // Saves the integer text. A port of 0 from an unreadable earlier value
                            // is written out as "0".
                            node.InnerText = livePort.ToString();
                            break;

                        case "bypassproxy":
                            node.InnerText = bypassProxy.ToString();
                            break;

                        case "attendancesummarycode":
                            node.InnerText = useAttendanceSummaryCode.ToString();
                            break;

                        case "usessl":
                            node.InnerText = useSSL.ToString();
                            break;

                        case "useusdateformat":
                            node.InnerText = useUSDateFormat.ToString();
                            break;

                        case "documentsfrom":
                            // Uses the current culture's default format, and the readers parse
                            // with the current culture. A change of culture between runs can swap
                            // day and month when both are 12 or less, or make the parse fail and
                            // bring back the default.
                            node.InnerText = documentsFrom.ToString();
                            break;

                        case "emptydocumentstatus":
                            node.InnerText = extract_empty_document_status.ToString();
                            break;

                        case "historicalattendance":
                            node.InnerText = historicalAttendance.ToString();
                            break;

                        case "savethrowfile":
                            node.InnerText = saveThrowFile.ToString();
                            break;

                        case "merge":
                            node.InnerText = merge.ToString();
                            break;

                        case "mergemaster":
                            node.InnerText = mergeMaster.ToString();
                            break;

                        case "groupsuffix":
                            node.InnerText = groupSuffix.ToString();
                            break;

                        case "studentprofile":
                            node.InnerText = studentProfile.ToString();
                            break;

                        case "positivebehaviourfrom":
                            node.InnerText = positiveBehaviourFrom.ToString();
                            break;

                        case "negativebehaviourfrom":
                            node.InnerText = negativeBehaviourFrom.ToString();
                            break;

                        case "attendancestart":
                            // Saved as held. If ReadConfig never saw the element, this writes
                            // MinValue in text form.
                            node.InnerText = attendanceStart.ToString();
                            break;

                        case "attendancefrom":
                            // An unset From becomes yesterday at 00:00:00. For a run at 10:00 the
                            // file gets the start of the previous day, and the field keeps that
                            // value too.
                            if (attendanceFromNew == DateTime.MinValue)
                            {
                                attendanceFromNew = new DateTime(System.DateTime.Now.AddDays(-1).Year, System.DateTime.Now.AddDays(-1).Month, System.DateTime.Now.AddDays(-1).Day, 0, 0, 0);
                            }

                            node.InnerText = attendanceFromNew.ToString();
                            break;

                        case "attendanceto":
                            // When no new To was set, the element keeps its old text instead of
                            // getting a default.
                            if (attendanceToNew != DateTime.MinValue)
                            {
                                node.InnerText = attendanceToNew.ToString();
                            }
                            break;

                        case "attendancelesstart":
                            node.InnerText = attendanceLesStart.ToString();
                            break;

                        case "attendancelesfrom":
                            // Same default as the summary From: midnight at the start of
                            // yesterday, stored in the field and in the file.
                            if (attendanceLesFromNew == DateTime.MinValue)
                            {
                                attendanceLesFromNew = new DateTime(System.DateTime.Now.AddDays(-1).Year, System.DateTime.Now.AddDays(-1).Month, System.DateTime.Now.AddDays(-1).Day, 0, 0, 0);
                            }

                            node.InnerText = attendanceLesFromNew.ToString();
                            break;

                        case "attendancelesto":
                            // Left unchanged in the file when no new lesson To was set.
                            if (attendanceLesToNew != DateTime.MinValue)
                            {
                                node.InnerText = attendanceLesToNew.ToString();
                            }
                            break;

                        case "attendanceregstart":
                            node.InnerText = attendanceRegStart.ToString();
                            break;

                        case "attendanceregfrom":
                            if (attendanceRegFromNew == DateTime.MinValue)
                            {
                                attendanceRegFromNew = new DateTime(System.DateTime.Now.AddDays(-1).Year, System.DateTime.Now.AddDays(-1).Month, System.DateTime.Now.AddDays(-1).Day, 0, 0, 0);
                            }

                            node.InnerText = attendanceRegFromNew.ToString();
                            break;

                        case "attendanceregto":
                            // Unlike the other two To elements, an unset registration To is given
                            // yesterday's midnight and always written.
                            if (attendanceRegToNew == DateTime.MinValue)
                            {
                                attendanceRegToNew = new DateTime(System.DateTime.Now.AddDays(-1).Year, System.DateTime.Now.AddDays(-1).Month, System.DateTime.Now.AddDays(-1).Day, 0, 0, 0);
                            }

                            node.InnerText = attendanceRegToNew.ToString();
                            break;
                    }
                }

                // Overwrites the source file. The copy below is then taken from this saved
                // content.
                xmlWriteDoc.Save(filename);

                if (copy)
                {
                    // The copy is made from the file just written. The TmpData folder must exist,
                    // or CopyTo throws and the error is logged.
                    FileInfo sourceFile = new FileInfo(filename);
                    sourceFile.CopyTo("TmpData/config_tmp.xml", true);
                }
            }
            catch (Exception ex)
            {
                Global.Get().WriteToLog(ex);
            }
        }

        public void UpdateConfigFile()
        {
        }

        /// <summary>
        /// Returns the retrieve flag for one Data group. It uses the first child named exactly
        /// "Retrieve", and the match is case-sensitive. If there is no such child, retrieveNode stays null
        /// and reading its text throws. That ends ReadConfig's group loop through its catch. Text
        /// other than "true" or "false" gives false.
        /// </summary>
        private bool ParseConfig(XmlNode xmlGroup)
        {
            // Stays null when the group has no Retrieve child, which makes the TryParse below
            // throw.
            XmlNode retrieveNode = null;

            foreach (XmlNode xNode in xmlGroup.ChildNodes)
            {
                if (xNode.Name == "Retrieve")
                {
                    retrieveNode = xNode;
                    break;
                }
            }

            bool retrieve = false;
            // bool.TryParse ignores case and surrounding white space, so " TRUE " reads as true.
            bool.TryParse(retrieveNode.InnerText, out retrieve);

            return retrieve;
        }

        public void OpenXMLTextWriter()
        {
            // Logging happens before the file is opened, so a failure to open still leaves
            // "Creating XML" in the log.
            Global.Get().WriteToLog("Creating XML");

            // FileMode.Create empties any earlier output of the same name. The stream stays open
            // until the writer is closed.
            FileStream fs = new FileStream(throwXMLFilename, FileMode.Create, FileAccess.Write);

            xmlTextWriter = new XmlTextWriter(fs, Encoding.UTF8);
            // Indented output puts each element on its own line.
            xmlTextWriter.Formatting = Formatting.Indented;

            // The root element is the application's Name followed by "_Upload". A Name of "School"
            // gives School_Upload. No XML declaration is written before it, because
            // WriteStartDocument is never called.
            xmlTextWriter.WriteStartElement(MISApplication.Name + "_Upload");

            Global.Get().WriteToLog("XML Created");
        }

        public void CloseXMLTextWriter()
        {
            // WriteEndElement closes the innermost open element. Any group element a caller left
            // open would be closed here instead of the root.
            xmlTextWriter.WriteEndElement();

            // Flush pushes buffered output to the file before Close releases the writer and its
            // stream.
            xmlTextWriter.Flush();
            xmlTextWriter.Close();
        }

        public void OpenDebugTextWriter()
        {
            Global.Get().WriteToLog("Creating Debug File");

            // FileMode.Create starts a new debug file on every open.
            FileStream fs = new FileStream(debugFilename, FileMode.Create, FileAccess.Write);

            // Encoding.UTF8 writes a byte order mark at the start of the file.
            debugTextWriter = new StreamWriter(fs, Encoding.UTF8);

            Global.Get().WriteToLog("Debug File Created");
        }

        public void CloseDebugTextWriter()
        {
            // Flush before Close writes out buffered text. Calling this before OpenDebugTextWriter
            // throws, because the writer is still null.
            debugTextWriter.Flush();
            debugTextWriter.Close();
        }

        public bool ValidServer
        {
            get { return validServer; }
            set { validServer = value; }
        }

        public bool ValidParentalEngagement
        {
            get { return validParentalEngagement; }
            set { validParentalEngagement = value; }
        }

        public void ServerValidation()
        {
            try
            {
                // Sets a process-wide option, so every later HttpWebRequest in the process sends
                // its body without waiting for a 100-Continue reply.
                System.Net.ServicePointManager.Expect100Continue = false;

                // The two calls run in order. If the second throws, the catch below sets
                // validServer to false even though the first call may have succeeded.
                this.validServer = WelsaNo.FrogServer.Get().ValidateServer(frogServer);
                this.validParentalEngagement = WelsaNo.FrogServer.Get().ValidateParentalEngagement(frogServer);
            }
            catch (Exception ex)
            {
                this.WriteToLog(ex);
                // Any failure clears both flags, so callers see no partial result.
                this.validServer = false;
                this.validParentalEngagement = false;
            }
        }

        public void CreateLogName()
        {
            // Later log lines go to this file. Lines written earlier stay in the previous log.
            this.logName = "Logs/extract_log.txt";
        }

        public void WriteToLog(String log)
        {
            // Every entry written through this overload starts with a timestamp.
            WriteToLog(log, true);
        }

        public void WriteToLog(Exception ex)
        {
            try
            {
                // The message reaches the console twice: once here with a prefix, and once more
                // through WriteToLog.
                Console.WriteLine("An error has occurred: " + ex.Message);

                // Message, stack trace and source are written as three timestamped entries. A null
                // StackTrace or Source concatenates as empty text, giving a line with only the
                // timestamp.
                WriteToLog(ex.Message, true);
                WriteToLog(ex.StackTrace, true);
                WriteToLog(ex.Source, true);
            }
            catch
            {
            }
        }

        public void WriteToLog(String log, bool showTime)
        {
            // The console always gets the line, even if the file write below fails.
            Console.WriteLine(log);

            // Opens in append mode, so entries build up across runs. The open is outside the try
            // block, so a missing folder or locked file throws to the caller.
            using (TextWriter tw = new StreamWriter(logName, true))
            {
                try
                {
                    if (showTime)
                        tw.WriteLine(DateTime.Now + ": " + log);
                    else
                        tw.WriteLine(log);
                }
                catch
                {
                }
            }
        }
        #endregion
    }
}
