// Stand-in for the SIMS MIS .NET API: attendance (the data file's SessionMarks, LessonMarks and
// AttendanceCodes tables), the timetable calendar (EventInstances) and rooms (RoomDetails).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace SIMS.Entities
{
    public enum DRASScopeTypeEnum { Student, Attendance }

    public enum DRASDateSelectionTypeEnum { InDateRange, AbsDateRange }

    public enum InformationDomainEnum { AttendanceATW, Attendance }

    public class Scope
    {
        public Scope(InformationDomainEnum domain) : this(domain, string.Empty, string.Empty) { }

        public Scope(InformationDomainEnum domain, string code, string description)
        {
        }
    }

    public class DateRangeAndScope
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool IncludeAcceptedApplicants { get; set; }
        public bool IncludeGuestStudents { get; set; }
        public DRASDateSelectionTypeEnum DateSelectionType { get; set; }
        public int PersonID { get; set; }
        public int UserID { get; set; }
        public Scope SelectedScope { get; set; }
        public ATWAttendees SelectedBrowserGroups { get; set; } = new ATWAttendees();

        internal bool Selects(DataRow row, string personColumn, string dateColumn)
        {
            return SelectedBrowserGroups.Any(a => a.PersonID == SIMSData.Int(row, personColumn)) && SIMSData.InRange(SIMSData.Date(row, dateColumn), StartDate, EndDate);
        }
    }

    public interface IATWBrowserGroups
    {
        ATWAttendees CreateEmptyCollection();
    }

    public class ATWAttendee
    {
        public ATWAttendee(DataRow row, InformationDomainEnum domain)
        {
            PersonID = Convert.ToInt32(row["PersonID"], CultureInfo.InvariantCulture);
        }

        internal int PersonID { get; }
    }

    public class ATWAttendees : List<ATWAttendee>, IATWBrowserGroups
    {
        public void Populate(DataTable attendees, InformationDomainEnum domain)
        {
            foreach (DataRow row in attendees.Rows)
                Add(new ATWAttendee(row, domain));
        }

        public ATWAttendees CreateEmptyCollection()
        {
            return new ATWAttendees();
        }
    }

    public class StudentLessonMark
    {
        public int PersonID { get; internal set; }
        public int EventInstanceID { get; internal set; }
        public int ClassPeriodID { get; internal set; }
        public string Mark { get; internal set; }
        public string BaseGroupName { get; internal set; }
        public string TeacherName { get; internal set; }
        public DateTime EventStart { get; internal set; }
        public DateTime EventEnd { get; internal set; }
    }

    public class EditSessionMark
    {
        public int PersonID { get; internal set; }
        public EntityValue<int> IDAttribute { get; internal set; }
        public string AMPM { get; internal set; }
        public string Mark { get; internal set; }
        public DateTime SessionDate { get; internal set; }
    }

    public class EditSessionMarks : List<EditSessionMark>
    {
    }

    public class AttendanceSummary
    {
        public string Description { get; internal set; }
        public int MarkCount { get; internal set; }
    }

    public class AttendanceSummarys
    {
        public List<AttendanceSummary> Value { get; } = new List<AttendanceSummary>();
    }

    public class SessionCode
    {
        public int ID { get; internal set; }
        public char ExternalCode { get; internal set; }
        public EntityValue<string> ExternalDescriptionAttribute { get; internal set; }
        public CodeDescription StatisticalMeaning { get; internal set; }
    }

    public class LessonCode : SessionCode
    {
    }

    public class BrowsePeriod
    {
        public EntityValue<int> PeriodEventIDAttribute { get; internal set; }
        public string EventDescription { get; internal set; }
        public DateTime StartDateTime { get; internal set; }
        public DateTime EndDateTime { get; internal set; }
    }

    public class RoomSummary
    {
        public int ID { get; internal set; }
        public string ShortName { get; internal set; }
        public string LongName { get; internal set; }
        public string Description { get; internal set; }
    }

    public class RoomSummarys : List<RoomSummary>
    {
    }
}

namespace SIMS.Processes
{
    using SIMS.Entities;

    public class DateRangeAndScopeBrowserProcess
    {
        public DateRangeAndScopeBrowserProcess(DRASScopeTypeEnum scopeType)
        {
        }

        public DateRangeAndScope DateRangeAndScope { get; } = new DateRangeAndScope();
        public IATWBrowserGroups BrowserGroups { get; set; }
    }

    /// <summary>Fills the lookups the attendance processes use; needs a login.</summary>
    public class LessonMonitorLookupCache
    {
        public static void Populate()
        {
            DataSet loggedIn = SIMSData.Current;
        }
    }

    public class EditLessonMarksProcess
    {
        public List<StudentLessonMark> LessonMarks { get; } = new List<StudentLessonMark>();

        /// <summary>The selected pupils' lesson marks on the days of the range.</summary>
        public void Populate(DateRangeAndScope scope, bool editable)
        {
            LessonMarks.Clear();
            foreach (DataRow row in SIMSData.Rows("LessonMarks").Where(r => scope.Selects(r, "PersonID", "EventStart")))
                LessonMarks.Add(new StudentLessonMark
                {
                    PersonID = SIMSData.Int(row, "PersonID"), EventInstanceID = SIMSData.Int(row, "EventInstanceID"),
                    ClassPeriodID = SIMSData.Int(row, "ClassPeriodID"), Mark = SIMSData.Str(row, "Mark"),
                    BaseGroupName = SIMSData.Str(row, "BaseGroupName"), TeacherName = SIMSData.Str(row, "TeacherName"),
                    EventStart = SIMSData.Date(row, "EventStart"), EventEnd = SIMSData.Date(row, "EventEnd")
                });
        }
    }

    public class EditSessionMarksProcess
    {
        public EditSessionMarks SessionMarks { get; } = new EditSessionMarks();

        /// <summary>The selected pupils' session (registration) marks on the days of the range.</summary>
        public void Populate(DateRangeAndScope scope, int session)
        {
            SessionMarks.Clear();
            foreach (DataRow row in SIMSData.Rows("SessionMarks").Where(r => scope.Selects(r, "PersonID", "SessionDate")))
                SessionMarks.Add(new EditSessionMark
                {
                    PersonID = SIMSData.Int(row, "PersonID"), IDAttribute = new EntityValue<int> { Value = SIMSData.Int(row, "ID") },
                    AMPM = SIMSData.Str(row, "AMPM"), Mark = SIMSData.Str(row, "Mark"), SessionDate = SIMSData.Date(row, "SessionDate")
                });
        }
    }

    public class StudentSessionMarksProcess
    {
        public AttendanceSummarys attSummarys { get; } = new AttendanceSummarys();

        /// <summary>Counts the pupil's session marks up to the date by the Category of their code in AttendanceCodes.</summary>
        public void Populate(int personId, DateTime date)
        {
            Dictionary<string, string> categories = SIMSData.Rows("AttendanceCodes").ToDictionary(r => SIMSData.Str(r, "Code"), r => SIMSData.Str(r, "Category"));
            attSummarys.Value.Clear();
            attSummarys.Value.AddRange(SIMSData.Rows("SessionMarks")
                .Where(r => SIMSData.Int(r, "PersonID") == personId && SIMSData.Date(r, "SessionDate") < date.Date.AddDays(1) && categories.ContainsKey(SIMSData.Str(r, "Mark")))
                .GroupBy(r => categories[SIMSData.Str(r, "Mark")])
                .Select(g => new AttendanceSummary { Description = g.Key, MarkCount = g.Count() }));
        }
    }

    public class AttendanceCacheProcess
    {
        public List<SessionCode> GetAllLessonCodes()
        {
            return SIMSData.Rows("AttendanceCodes").Select(r => new SessionCode
            {
                ID = SIMSData.Int(r, "ID"), ExternalCode = SIMSData.Str(r, "Code").FirstOrDefault(),
                ExternalDescriptionAttribute = new EntityValue<string> { Value = SIMSData.Str(r, "Description") },
                StatisticalMeaning = new CodeDescription { ID = SIMSData.Int(r, "StatisticalMeaning") }
            }).ToList();
        }
    }

    public class TPCalendar
    {
        /// <summary>The event instances starting on the days of the range, as CalendarEventInstance elements.</summary>
        public string GetXmlEventInstances(DateTime from, DateTime to)
        {
            return new XElement("CalendarEventInstances", SIMSData.Rows("EventInstances")
                .Where(r => SIMSData.InRange(SIMSData.Date(r, "EventStartDate"), from, to))
                .Select(r => new XElement("CalendarEventInstance",
                    new XElement("EventInstanceID", SIMSData.Int(r, "EventInstanceID")), new XElement("EventId", SIMSData.Str(r, "EventID")),
                    new XElement("EventStartDate", SIMSData.Date(r, "EventStartDate").ToString("s")),
                    new XElement("EventEndDate", SIMSData.Date(r, "EventEndDate").ToString("s"))))).ToString();
        }
    }

    public class EditRoomDetails
    {
        public RoomSummarys GetRooms(string shortName, string longName)
        {
            RoomSummarys rooms = new RoomSummarys();
            rooms.AddRange(SIMSData.Rows("RoomDetails")
                .Where(r => SIMSData.Match(shortName, SIMSData.Str(r, "ShortName")) && SIMSData.Match(longName, SIMSData.Str(r, "LongName")))
                .Select(r => new RoomSummary { ID = SIMSData.Int(r, "ID"), ShortName = SIMSData.Str(r, "ShortName"), LongName = SIMSData.Str(r, "LongName"), Description = SIMSData.Str(r, "Description") }));
            return rooms;
        }
    }
}
