/*
 * Gives one shared object for pupil queries: year groups read from a report, upkeep of the photo
 * folder, and attendance taken from SIMS processes. Lesson and registration attendance follow the
 * same steps. Each fills the lookup cache, sets up a date-range-and-scope object for the current
 * user, adds each pupil as a selected attendee by PersonID, then fills an edit-marks process and
 * wraps each mark it returns. The summary path loads one pupil's session marks as at now and
 * copies them into a summary object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SIMS.Entities;
using SIMS.Processes;
using WelsaNo;
using LanvaRa.Attendance;
using AttendanceSummary = LanvaRa.Attendance.AttendanceSummary;

namespace LanvaRa.Contacts
{
public class Pupils
{ // STUD

    /// <summary>
    /// Made on the first Get call and reused after that; the private constructor keeps other code
    /// from making more instances.
    /// </summary>
    static Pupils pupils;
    Exception error = new Exception();
    /// <summary>
    /// A relative path, so DirectoryInfo resolves it against the process's current working
    /// directory.
    /// </summary>
    string photosPath = "PupilPhotos/";

    private Pupils()
    {
    }

    public static Pupils Get()
    {
        if (pupils == null)
        {
            pupils = new Pupils();
        }
        return pupils;
    }

    public Exception Error { get { return error; } }

    public string PhotosPath { get { return photosPath; } }

    public Pupil GetByID(int id)
    {
        EditStudentInformationReadOnly EditStudent = new EditStudentInformationReadOnly();
        EditStudent.Load(new Person(id), DateTime.Now);
        SIMS.Entities.Student Student = EditStudent.Student;

        return null;
    }

    public List<string> YearGroups()
    {
        List<string> groupConvertedYears = new List<string>();

        // Rows are grouped on column 0, and only changes from the previous row are added. Rows Y7,
        // Y7, Y8, Y7 give Y7, Y8, Y7, so a year appears once only if its rows are next to each
        // other. A first row whose column 0 is empty matches the starting value and is not added.
        List<string[]> yearReport = Global.Get().RunReport("YEARS");
        string currentYear = string.Empty;
        foreach (string[] yearArray in yearReport)
        {
            if (yearArray[0] != currentYear)
            {
                currentYear = yearArray[0];
                groupConvertedYears.Add(yearArray[0]);
            }
        }
        return groupConvertedYears;
    }

    public List<Pupil> GetByName(string forename, string surname)
    {
        List<Pupil> names = new List<Pupil>();

        return names;
    }

    public List<Pupil> GetGuestPupils()
    {
        return GetGuestPupils(false);
    }
    public List<Pupil> GetGuestPupils(bool getPhotos)
    {
        return null;
    }

    public List<Pupil> GetEnrolled()
    {
        return GetEnrolled(false, false);
    }

    public List<Pupil> GetEnrolled(bool getGuestPupils)
    {
        return GetEnrolled(getGuestPupils, false);
    }

    public List<Pupil> GetEnrolled(bool getGuestPupils, bool getPupilPhoto)
    {
        return null;
    }

    public Pupil GetPupilFromArray(string[] reportArray)
    {
        return new Pupil(reportArray);
    }

    /// <summary>
    /// Deletes only files directly in the folder and leaves subfolders. GetFiles throws if the
    /// folder does not exist.
    /// </summary>
    public void DeletePhotos()
    {
        DirectoryInfo photosDir = new DirectoryInfo(photosPath);

        foreach (FileInfo fileInfo in photosDir.GetFiles())
        {
            fileInfo.Delete();
        }
    }

    public string AveragePhotoSize()
    {
        int count = 0;
        long totalFileSize = 0;

        DirectoryInfo photosDir = new DirectoryInfo(photosPath);

        foreach (FileInfo fileInfo in photosDir.GetFiles())
        {
            count++;
            totalFileSize += fileInfo.Length;
        }

        // The average is in whole bytes, with the remainder dropped: 3 files totalling 10,000
        // bytes give 3,333. With no files the result is 0 and no division happens.
        int averageFilesize = count > 0 ? (int)(totalFileSize / count) : 0;

        WelsaNo.Files files = WelsaNo.Files.Get();

        // The shared Files helper turns the byte count into the returned display string.
        return files.GetFileSize(averageFilesize);
    }

    public List<AttendanceLesson> GetLessonAttendance(List<Pupil> pupils)
    {
        // The default window is the 14 days ending now; both ends carry the current time of day.
        return GetLessonAttendance(DateTime.Now.AddDays(-14), DateTime.Now, pupils);
    }

    public List<AttendanceLesson> GetLessonAttendance(DateTime startDate, DateTime endDate, List<Pupil> pupils)
    {
        List<AttendanceLesson> attLessons = new List<AttendanceLesson>();

        LessonMonitorLookupCache.Populate();

        // Scoping step
        // =============
        DateRangeAndScopeBrowserProcess browserProcess = new DateRangeAndScopeBrowserProcess(DRASScopeTypeEnum.Attendance);
        DateRangeAndScope dras = browserProcess.DateRangeAndScope;

        dras.StartDate = startDate;
        dras.EndDate = endDate;
        dras.IncludeAcceptedApplicants = true;
        // Lesson attendance includes accepted applicants and guest students, while the
        // registration method sets only the applicants flag.
        dras.IncludeGuestStudents = true;

        dras.DateSelectionType = DRASDateSelectionTypeEnum.AbsDateRange;
        dras.PersonID = Cache.CurrentUser.PersonID;
        dras.UserID = Cache.CurrentUser.UserID;
        // This uses the plain Attendance scope, while registration passes an explicit
        // "INDIVL"/"Individual" scope.
        dras.SelectedScope = new Scope(InformationDomainEnum.Attendance);

        System.Data.DataTable studentData = new System.Data.DataTable();
        // The table has only a PersonID column. It is passed to Populate while it has no rows, and
        // the rows made from it below are never added to it; they only carry each ID into an
        // ATWAttendee.
        studentData.Columns.Add("PersonID");

        browserProcess.BrowserGroups = new ATWAttendees();
        ((ATWAttendees)browserProcess.BrowserGroups).Populate(studentData, InformationDomainEnum.Attendance);
        // The loop below fills the collection from CreateEmptyCollection with one attendee per
        // pupil.
        dras.SelectedBrowserGroups = browserProcess.BrowserGroups.CreateEmptyCollection();

        foreach (Pupil pupil in pupils)
        {
            System.Data.DataRow pupilRow = studentData.NewRow();
            pupilRow["PersonID"] = pupil.ID;
            ATWAttendee pupilAttendee = new ATWAttendee(pupilRow, InformationDomainEnum.Attendance);
            // The attendee is added through the browser process's DateRangeAndScope, the object
            // dras was taken from.
            browserProcess.DateRangeAndScope.SelectedBrowserGroups.Add(pupilAttendee);
        }

        EditLessonMarksProcess ebm = new EditLessonMarksProcess();
        // Each StudentLessonMark becomes one AttendanceLesson, in the order the process lists
        // them. Nothing catches here, so an exception reaches the caller.
        ebm.Populate(dras, true);
        foreach (StudentLessonMark lessonMark in ebm.LessonMarks)
        {
            attLessons.Add(new AttendanceLesson(lessonMark));
        }

        return attLessons;
    }

    public List<AttendanceReg> GetRegistrationAttendance(List<Pupil> pupils)
    {
        return GetRegistrationAttendance(DateTime.Now.AddDays(-14), DateTime.Now, pupils);
    }

    public List<AttendanceReg> GetRegistrationAttendance(DateTime startDate, DateTime endDate, List<Pupil> pupils)
    {
        List<AttendanceReg> attReg = new List<AttendanceReg>();

        LessonMonitorLookupCache.Populate();

        // Scoping step
        // =============
        DateRangeAndScopeBrowserProcess browserProcess = new DateRangeAndScopeBrowserProcess(DRASScopeTypeEnum.Attendance);
        DateRangeAndScope dras = browserProcess.DateRangeAndScope;

        dras.StartDate = startDate;
        dras.EndDate = endDate;
        dras.IncludeAcceptedApplicants = true;

        dras.DateSelectionType = DRASDateSelectionTypeEnum.AbsDateRange;
        dras.PersonID = Cache.CurrentUser.PersonID;
        dras.UserID = Cache.CurrentUser.UserID;
        dras.SelectedScope = new Scope(InformationDomainEnum.Attendance, "INDIVL", "Individual");

        System.Data.DataTable studentData = new System.Data.DataTable();
        studentData.Columns.Add("PersonID");

        browserProcess.BrowserGroups = new ATWAttendees();

        ((ATWAttendees)browserProcess.BrowserGroups).Populate(studentData, InformationDomainEnum.Attendance);
        dras.SelectedBrowserGroups = browserProcess.BrowserGroups.CreateEmptyCollection();

        foreach (Pupil pupil in pupils)
        {
            System.Data.DataRow pupilRow = studentData.NewRow();
            pupilRow["PersonID"] = pupil.ID;
            ATWAttendee pupilAttendee = new ATWAttendee(pupilRow, InformationDomainEnum.Attendance);
            browserProcess.DateRangeAndScope.SelectedBrowserGroups.Add(pupilAttendee);
        }

        EditSessionMarksProcess esm = new EditSessionMarksProcess();
        try
        {
            // An exception from filling or wrapping returns whatever was added before it, which
            // may be an empty list, instead of passing the exception on.
            esm.Populate(dras, 0);
            foreach (EditSessionMark sessionMark in esm.SessionMarks)
            {
                attReg.Add(new AttendanceReg(sessionMark));
            }
        }
        catch (Exception)
        {
            // No data has been returned (presumably)
        }

        return attReg;
    }

    public AttendanceSummary GetAttendanceSummary(int pupilId)
    {
        // The summary is returned even when loading fails. The exception message goes to the
        // console, and Populate on the summary is then not reached.
        AttendanceSummary attSummary = new AttendanceSummary(pupilId);

        try
        {
            StudentSessionMarksProcess sms = new StudentSessionMarksProcess();
            // Session marks are loaded as at the current date and time.
            sms.Populate(pupilId, DateTime.Now);

            AttendanceSummarys attSummarys = sms.attSummarys;
            attSummary.Populate(attSummarys);
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }

        return attSummary;
    }
}
}
