/*
 * Runs extractions from an MIS data source. A subclass supplies one group object per data area,
 * plus photo-name lists. The public Run methods call those groups' RunLive or RunDebugMode in a
 * fixed order and hand the finished XML file to an MISDataThrower aimed at Global.FrogServer. All
 * shared state sits on Global.Get(): configuration flags choose which groups run, ThrowNo is set
 * per kind of run, and each group object is stored back on Global as it runs. A data run goes
 * StartConsole, ServerValidation and OpenXMLTextWriter, the groups, CloseXMLTextWriter, the throw,
 * deletion of the XML file unless SaveThrowFile is set, and CompleteConsole. Photo and report runs
 * instead send each file found in a working folder through an image or report thrower, then empty
 * that folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MISExtractor;
using WelsaNo.MIS;
using MISExtractor.Groups;

namespace MISExtractor
{
    /// <summary>
    /// A subclass provides PreRequirements, PostRequirements, one getter per group, Reports and two
    /// photo-name lists. Several getters share a return type: GetPupils, GetGuestPupils and
    /// GetPreAdminPupils all give MISPupils, and the two behaviour getters and the two parent
    /// getters share MISBehaviour and MISParents. That shared type is why RunLive can put each of
    /// them in turn into the same Global slot. Every public run reads its flags from Global, so the
    /// configuration must be loaded before a run starts.
    /// </summary>
    public abstract class MISExtractor
    {
        //PROTECTED ABSTRACT METHODS
        #region ABSTRACT METHODS
        /** Prepare Requirements required for running mis extractor */
        protected abstract bool PreRequirements();
        /** Prepare Requirements required for when mis extractor has completed */
        protected abstract bool PostRequirements();
        /** Should return the Address group */
        protected abstract MISAddress GetAddresses();
        /** Should return the Aspects group */
        protected abstract MISAspect GetAspects();
        /** Should return the AttendanceSummary group */
        protected abstract MISAttendanceSummary GetAttendanceSummary();
        /** Should return the AttendanceLesson group */
        protected abstract MISAttendanceLesson GetAttendanceLesson();
        /** Should return the AttendanceReg group */
        protected abstract MISAttendanceReg GetAttendanceReg();
        /** Should return the PositiveBehaviour group */
        protected abstract MISBehaviour GetPositiveBehaviour();
        /** Should return the NegativeBehaviour group */
        protected abstract MISBehaviour GetNegativeBehaviour();
        /** Should return the Classes group */
        protected abstract MISClasses GetClasses();
        /** Should return the ClassPeriod group */
        protected abstract MISClassPeriod GetClassPeriod();
        /** Should return the DayEvents group */
        protected abstract MISDayEvents GetDayEvents();
        /** Should return the Diary group */
        protected abstract MISDiary GetDiary();
        /** Should return the Grades group */
        protected abstract MISGrades GetGrades();
        /** Should return the GradesetHistory group */
        protected abstract MISGradesetHistory GetGradesetHistory();
        /** Should return the Gradesets group */
        protected abstract MISGradesets GetGradesets();
        /** Should return the MISInfo group */
        protected abstract MISInfo GetInfo();
        /** Should return the LessonCodes group */
        protected abstract MISLessonCodes GetLessonCodes();
        /** Should return the MISMembers group */
        protected abstract MISMembers GetMembers();
        /** Should return the Parents group */
        protected abstract MISParents GetParents();
        /** Should return the PreAdminParents group */
        protected abstract MISParents GetPreAdminParents();
        /** Should return the PeriodEvents group */
        protected abstract MISPeriodEvents GetPeriodEvents();
        /** Should return the PeriodInstances group */
        protected abstract MISPeriodInstances GetPeriodInstances();
        /** Should return the Pupils group */
        protected abstract MISPupils GetPupils();
        /** Should return the Pupils group for guests - all pupils in database that are no longer on the roll */
        protected abstract MISPupils GetGuestPupils();
        /** Should return the Pupils group for preAdmins - pupil who have a preAdmin URN */
        protected abstract MISPupils GetPreAdminPupils();
        /** Should return the Reg group */
        protected abstract MISReg GetReg();
        /** Should return the Results group */
        protected abstract MISResults GetResults();
        /** Should return the Rooms group */
        protected abstract MISRooms GetRooms();
        /** Should return the SenNeeds group */
        protected abstract MISSenNeeds GetSenNeeds();
        /** Should return the Sessions group */
        protected abstract MISSession GetSessions();
        /** Should return the Staff group */
        protected abstract MISStaff GetStaff();
        /** Should return the Subjects group */
        protected abstract MISSubjects GetSubjects();
        /** Should return the Teachers group */
        protected abstract MISTeachers GetTeachers();
        /** Should return the TimetableModels group */
        protected abstract MISTimetableModels GetTimetableModels();
        /** Should return the MISVersion group */
        protected abstract MISVersion GetVersion();
        /** Should return the Templates group */
        protected abstract MISTemplates GetTemplates();
        /** Should return the Resultsets group */
        protected abstract MISResultSets GetResultsets();
        /** Should return the Marksheet group */
        protected abstract MISMarksheets GetMarksheets();
        /** Should return the LinkTALink group */
        protected abstract MISTALink GetTALinks();
        /** Should return the LinkTMLink group */
        protected abstract MISTMLink GetTMLinks();
        /** Should return the Reports group */
        protected abstract MISReports Reports();
        /** Should return a list of pupil photos */
        protected abstract List<String> GetPupilPhotos();
        /** Should return a list of staff photos */
        protected abstract List<String> GetStaffPhotos();
        #endregion
        
        // CONSTRUCTORS
        /** Default Constructor */
        public MISExtractor()
        {
            // This constructor neither sets Global.MISApplication nor reads the config, and it
            // drops the PreRequirements result, so Global.PreRequirementsSuccess keeps whatever it
            // held. PreRequirements is a virtual call made from the base constructor. The subclass
            // override therefore runs after the subclass's field initialisers but before the
            // subclass constructor body, so values that body assigns are still unset when the
            // override reads them.
            RunPreRequirements();
        }

        /// <summary>
        /// The order matters here: the application object is stored first, then the config is read,
        /// and only then does the subclass's PreRequirements run. The override therefore sees both
        /// the application and the loaded settings on Global.
        /// </summary>
        public MISExtractor(MISApplication misApplication)
        {
            Global.Get().MISApplication = misApplication;
            Global.Get().ReadConfig();
            // The subclass's result is kept on Global for callers to inspect after construction;
            // no method in this class reads it back or refuses to run because of it.
            Global.Get().PreRequirementsSuccess = RunPreRequirements();
        }

        // Updates Pupils and Lesson Attendance only
        public void RunLiveUpdater()
        {
            // Only these two groups run, through their RunLiveUpdater rather than RunLive. None of
            // RunLive's other steps happen here: no console banner, no ServerValidation, no XML
            // writer, no throw and no cleanup of the throw file.
            GetPupils().RunLiveUpdater();
            GetAttendanceLesson().RunLiveUpdater();
        }

        // Runs a debug
        public void RunDebug()
        {
            // This is a non-full debug pass. The flag is handed unchanged to every group's
            // RunDebugMode, and this class does not otherwise look at it.
            RunDebug(false);
        }
        // Runs a debug
        public void RunDebug(bool full)
        {
            Global.Get().WriteToLog("Running in Debug Mode.");
            // The debug writer is opened before ServerValidation and kept open for every group's
            // debug output. It is closed only at the end, so an exception in any group leaves it
            // open.
            Global.Get().OpenDebugTextWriter();
            // The validation result is never checked in this method. Every group below runs in
            // debug mode whether or not the server or the parental-engagement licence is valid,
            // and no Retrieve flag is consulted, so a debug pass covers the groups even when a
            // live run would skip them.
            Global.Get().ServerValidation();
            Global.Get().DebugTextWriter.WriteLine("Date: " + DateTime.Now.ToLongDateString());
            Global.Get().DebugTextWriter.WriteLine("Time: " + DateTime.Now.ToLongTimeString());
            Global.Get().DebugTextWriter.WriteLine();

            StartConsole();

            //MANDATORY
            GetVersion().RunDebugMode(full);
            GetInfo().RunDebugMode(full);
            GetPupils().RunDebugMode(full);

            //OPTIONAL
            GetTeachers().RunDebugMode(full);
            // These groups run in a fixed sequence after Version, Info and Pupils. Diary, guest
            // and pre-admin pupils, pre-admin parents, templates, result sets, marksheets and the
            // link groups are not part of the debug pass.
            GetStaff().RunDebugMode(full);
            GetClasses().RunDebugMode(full);
            GetMembers().RunDebugMode(full);
            GetReg().RunDebugMode(full);
            GetAttendanceSummary().RunDebugMode(full);
            GetLessonCodes().RunDebugMode(full);
            GetAttendanceLesson().RunDebugMode(full);
            GetAttendanceReg().RunDebugMode(full);
            GetTimetableModels().RunDebugMode(full);
            GetNegativeBehaviour().RunDebugMode(full);
            GetPositiveBehaviour().RunDebugMode(full);
            GetClassPeriod().RunDebugMode(full);
            GetDayEvents().RunDebugMode(full);
            GetGrades().RunDebugMode(full);
            GetGradesetHistory().RunDebugMode(full);
            GetGradesets().RunDebugMode(full);
            GetAspects().RunDebugMode(full);
            GetResults().RunDebugMode(full);
            GetParents().RunDebugMode(full);
            GetPeriodEvents().RunDebugMode(full);
            GetPeriodInstances().RunDebugMode(full);
            GetRooms().RunDebugMode(full);
            GetSenNeeds().RunDebugMode(full);
            GetSubjects().RunDebugMode(full);
            GetAddresses().RunDebugMode(full);

            // The writer is closed before CompleteConsole, so the debug file holds all group
            // output by the time the FINISHED banner is logged.
            Global.Get().CloseDebugTextWriter();

            CompleteConsole();
        }

        // Runs Reports
        public void RunReports()
        {
            StartConsole();

            Global.Get().WriteToLog("Extracting Reports");
            Global.Get().WriteToLog("Extracting Reports");

            // The report group runs before the folder scan. The loop below then sends whatever
            // files are present in PupilReports under the current working directory, whatever
            // produced them.
            Reports().GetReports();

            MISReportThrower thrower = new MISReportThrower();
            DirectoryInfo reportsFolder = new DirectoryInfo("PupilReports"); 
            // GetFiles throws DirectoryNotFoundException if PupilReports is missing. That call
            // sits outside the try, so in that case the exception leaves RunReports before the
            // cleanup and CompleteConsole.
            foreach (FileInfo file in reportsFolder.GetFiles())
            {
                try
                {
                    // The URN is the file name with ".xml" removed. For example, "1234.xml" gives
                    // 1234 and is thrown, while "notes.xml" fails TryParse, leaves urn at 0 and is
                    // skipped, as is any zero-length file. Replace removes ".xml" anywhere in the
                    // name, so "12.xml.bak" becomes "12.bak" and is skipped too.
                    string fileWithOutExt = file.Name.Replace(".xml", "");
                    int urn = 0;
                    Int32.TryParse(fileWithOutExt, out urn);
                    if (urn != 0 && file.Length > 0)
                    {
                        thrower.Throw(reportsFolder.FullName, file.Name, urn);
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one report is logged with the whole exception, and the loop
                    // goes on with the next file, so one bad report does not stop the others from
                    // being sent.
                    Global.Get().WriteToLog(ex);
                }
            }

            // Attempt to cleanup reports
            foreach (FileInfo reportfile in reportsFolder.GetFiles())
            {
                try
                {
                    // Every file is deleted whether or not its throw succeeded. Delete errors are
                    // swallowed, so a file that could not be removed is still there, and the next
                    // RunReports sends it again.
                    if (reportfile.Exists)
                    {
                        reportfile.Delete();
                    }
                }
                catch { }
            }

            CompleteConsole();
        }
        
        // GetPhotos
        private void GetPhotos(List<String> photos)
        {
            // Each name in photos is looked up in the Photos folder under the current working
            // directory and, if present, thrown with its number as the id, so "123.jpg" goes out
            // with 123. A name that is not digits followed by ".jpg" makes int.Parse throw
            // FormatException. The catch logs only its message and the loop continues. Names with
            // no matching file are not thrown.
            StartConsole();

            MISImageThrower photoThrower = new MISImageThrower();
            DirectoryInfo dir = new DirectoryInfo("Photos");
            // DirectoryInfo does not check that the folder exists. This GetFiles call throws
            // DirectoryNotFoundException when Photos is missing, and it is not inside a try.
            FileInfo[] photoFiles = dir.GetFiles();

            foreach (String photo in photos)
            {
                Global.Get().WriteToLog(photo + " Extracted");
                try
                {
                    FileInfo photofile = new FileInfo(dir.FullName + "\\" + photo);
                    if (photofile.Exists)
                    {                        
                        Global.Get().WriteToLog("Sending File...");
                        // Replace matches ".jpg" exactly and case-sensitively, so "123.JPG" is
                        // left unchanged and int.Parse throws. That is logged, and the photo is
                        // not sent.
                        photoThrower.Throw(dir.FullName, photo, int.Parse(photo.Replace(".jpg", "")));
                        Global.Get().WriteToLog("File Sent.");                       
                    }
                    else
                    {
                        Global.Get().WriteToLog(photo + " Extracted");
                    }
                }
                catch (Exception ex)
                {
                    Global.Get().WriteToLog(ex.Message);
                }
            }

            //Cleanup
            Global.Get().WriteToLog("Cleaning Photos Folder");
            // Cleanup removes every file in Photos, not only those named in the list and not only
            // those that were sent, so the folder is empty afterwards unless a delete fails. Each
            // failure is logged, and the loop moves on to the next file.
            foreach(FileInfo file in dir.GetFiles())
            {
                try
                {
                    if (file.Exists)
                    {
                        Global.Get().WriteToLog("Removing File " + file.Name + "...");
                        file.Delete();
                        Global.Get().WriteToLog(file.Name + " Removed.");
                    }
                }
                catch (Exception ex) { Global.Get().WriteToLog(ex); }
            }

            CompleteConsole();
        }

        public void RunPupilPhotos()
        {
            // The list is fetched before GetPhotos runs, so anything GetPupilPhotos logs appears
            // ahead of the RUNNING banner.
            GetPhotos(GetPupilPhotos());
        }

        public void RunStaffPhotos()
        {
            // This is the same flow as the pupil photos with the staff list. Both share the Photos
            // folder and both empty it afterwards, so one run also clears files left for the
            // other.
            GetPhotos(GetStaffPhotos());
        }
        

        // Run historial reg attendance (licensed function)
        private void RunHistoricalRegAttendance()
        {
            // With RetrieveAttendanceReg off, this returns with no log line and no banner.
            // Otherwise it matches RunFullRegAttendance except that AttendanceReg.RunLive gets no
            // date range, which leaves the range to the group. IsHistoricalAttendance is set true
            // and is not reset here, so it stays true after return until RunLive clears it.
            if (Global.Get().RetrieveAttendanceReg)
            {
                try
                {
                    StartConsole();
                    // Registration attendance throws are numbered 100. The lesson runs use 200,
                    // RunAssessment uses 300 or more, and RunLive uses 0.
                    Global.Get().ThrowNo = 100;
                    Global.Get().WriteToLog("Running Historical Reg Attendance...");
                    Global.Get().IsHistoricalAttendance = true;
                    // The writer opens before ServerValidation, so the licence decision comes
                    // after the file exists. Both branches below therefore call CloseXMLTextWriter
                    // themselves.
                    Global.Get().OpenXMLTextWriter();
                    Global.Get().ServerValidation();

                    if (Global.Get().ValidParentalEngagement)
                    {
                        // Info and Version go first, then Pupils, LessonCodes and the attendance
                        // group. Each is stored on Global before its RunLive, so afterwards Global
                        // holds the very instance that ran.
                        GetInfo().RunLive();
                        GetVersion().RunLive();
                        Global.Get().Pupils = GetPupils();
                        Global.Get().Pupils.RunLive();
                        Global.Get().LessonCodes = GetLessonCodes();
                        Global.Get().LessonCodes.RunLive();
                        Global.Get().AttendanceReg = GetAttendanceReg();
                        Global.Get().AttendanceReg.RunLive();
                        // The writer is closed before FileInput, so the thrower reads the complete
                        // XML file rather than a partly written one.
                        Global.Get().CloseXMLTextWriter();

                        // Unlike RunLive and RunAssessment, this path throws without checking
                        // Pupils.RowsCount, ExtractIsSuccess or the thrower's Success after
                        // FileInput and Target.
                        MISDataThrower thrower = new MISDataThrower();
                        Global.Get().WriteToLog(Global.Get().ThrowXMLFilename);
                        thrower.FileInput(Global.Get().ThrowXMLFilename);
                        thrower.Target(Global.Get().FrogServer);
                        thrower.ThrowData();
                        // ThrowSuccess takes the upload's result. Any exception in extraction lands
                        // in the catch and sets it false.
                        Global.Get().ThrowSuccess = thrower.Success;
                    }
                    else
                    {
                        Global.Get().WriteToLog("Licence Required");
                        Global.Get().CloseXMLTextWriter();
                    }
                }
                catch (Exception e)
                {
                    // An exception from validation, any group or the thrower ends up here. The
                    // method then goes on to cleanup and CompleteConsole instead of passing the
                    // exception to the caller.
                    Global.Get().ThrowSuccess = false;
                    Global.Get().WriteToLog(e.Message);
                    Global.Get().WriteToLog("Error: " + e.Message);
                }

                try
                {
                    // Cleanup sits in its own try, so a delete error is logged apart from the
                    // extract's outcome. File.Delete does nothing when the file is absent.
                    // WriteConfig runs only after a successful throw.
                    if (!Global.Get().SaveThrowFile)
                    {
                        File.Delete(Global.Get().ThrowXMLFilename);
                    }
                    if (Global.Get().ThrowSuccess)
                    {
                        Global.Get().WriteToLog("Throw Success");
                        Global.Get().WriteConfig();
                    }
                }
                catch (Exception ex2)
                {
                    Global.Get().WriteToLog("Error: " + ex2.Message);
                }

                CompleteConsole();
            }
        }

        /// <summary>
        /// This returns midnight on 1 September of the academic year ay years back, with years
        /// starting in September. In month 10 of year Y, ay 0 gives 1 September of Y and ay 1 gives
        /// Y-1. In month 3 of year Y, ay 0 gives 1 September of Y-1, because months 1 to 8 belong
        /// to the year that began the previous September. A negative ay moves forward.
        /// </summary>
        private DateTime AcademicYearFromDate(int ay)
        {
            // Sets beginning of academic year.
            DateTime date_from = DateTime.Now;
            if (DateTime.Now.Month > 8)
            {
                date_from = new DateTime(DateTime.Now.Year - ay, 9, 1);
            }
            else
            {
                date_from = new DateTime(DateTime.Now.Year - (1 + ay), 9, 1);
            }

            return date_from;
        }

        // Run a Full Historical Reg Attendance from the first date of the academic year
        public void RunFullRegAttendance()
        {
            // The range runs from the start of the current academic year up to now. The end keeps
            // the current time rather than being padded to 23:59:59.
            DateTime from = AcademicYearFromDate(0);
            RunFullRegAttendance(from, DateTime.Now);
        }

        // Run a Full Historical Reg Attendance from input
        public void RunFullRegAttendance(List<String> parameters)
        {
            // Both ends default to now. With no recognised flag the range is a single instant, and
            // -from alone runs from that day up to now.
            DateTime date_from = DateTime.Now;
            DateTime date_to = DateTime.Now;

            // Flags match case-insensitively and apply in list order, so a later flag overwrites
            // what an earlier one set: -to after -ay replaces the end -ay computed. Each flag
            // reads parameters[i + 1], so a flag as the last item throws
            // ArgumentOutOfRangeException. Values are visited too, but only matter if one equals a
            // flag.
            for (int i = 0; i < parameters.Count; i++ )
            {
                switch (parameters[i].ToLower())
                {
                    case "-from":
                    {
                        // The start is padded to midnight and the end to 23:59:59, so
                        // both named days are covered in full. If parsing fails, TryParse leaves
                        // the date as DateTime.MinValue rather than the DateTime.Now default.
                        String from = parameters[i + 1] + " 00:00:00";
                        DateTime.TryParse(from, out date_from);
                        break;
                    }
                    case "-to":
                    {
                        String to = parameters[i + 1] + " 23:59:59";
                        DateTime.TryParse(to, out date_to);
                        break;
                    }
                    case "-ay":
                    {
                        // -ay N picks the academic year N years back: the start comes from
                        // AcademicYearFromDate(N) and the end is exactly one year later, at
                        // midnight on the next 1 September. A value that does not parse leaves AY
                        // at 0, which is the current academic year.
                        string inputAY = parameters[i + 1];
                        int AY = 0;
                        Int32.TryParse(inputAY, out AY);
                        date_from = AcademicYearFromDate(AY);
                        date_to = date_from.AddYears(1);
                        break;
                    }
                }
            }

            // The range is passed on unchecked, so a start after the end, or DateTime.MinValue
            // from a failed parse, reaches AttendanceReg.RunLive as it is.
            RunFullRegAttendance(date_from, date_to);
        }

        // Run a Full Historical Reg Attendance
        public void RunFullRegAttendance(DateTime date_from, DateTime date_to)
        {
            // This follows the same sequence as RunHistoricalRegAttendance, except that the range
            // is logged and handed to AttendanceReg.RunLive. With RetrieveAttendanceReg off,
            // nothing at all happens, including the log lines and banner.
            if (Global.Get().RetrieveAttendanceReg)
            {
                try
                {
                    StartConsole();
                    Global.Get().ThrowNo = 100;
                    Global.Get().WriteToLog("Running Full Historical Reg Attendance...");
                    // ToShortDateString drops the time of day, so the 00:00:00 and 23:59:59
                    // padding added by the parameter parser does not show in the log.
                    Global.Get().WriteToLog("From: " + date_from.ToShortDateString());
                    Global.Get().WriteToLog("To: " + date_to.ToShortDateString());
                    Global.Get().IsHistoricalAttendance = true;
                    Global.Get().OpenXMLTextWriter();
                    Global.Get().ServerValidation();

                    if (Global.Get().ValidParentalEngagement)
                    {
                        GetInfo().RunLive();
                        GetVersion().RunLive();
                        Global.Get().Pupils = GetPupils();
                        Global.Get().Pupils.RunLive();
                        Global.Get().LessonCodes = GetLessonCodes();
                        Global.Get().LessonCodes.RunLive();
                        Global.Get().AttendanceReg = GetAttendanceReg();
                        // This is the only extraction difference from the no-range historical run:
                        // Pupils and LessonCodes are still extracted in full, and only the
                        // attendance group receives the caller's range.
                        Global.Get().AttendanceReg.RunLive(date_from, date_to);
                        Global.Get().CloseXMLTextWriter();

                        MISDataThrower thrower = new MISDataThrower();
                        Global.Get().WriteToLog(Global.Get().ThrowXMLFilename);
                        thrower.FileInput(Global.Get().ThrowXMLFilename);
                        thrower.Target(Global.Get().FrogServer);
                        thrower.ThrowData();
                        Global.Get().ThrowSuccess = thrower.Success;
                    }
                    else
                    {
                        Global.Get().WriteToLog("Licence Required");
                        Global.Get().CloseXMLTextWriter();
                    }
                }
                catch (Exception e)
                {
                    Global.Get().ThrowSuccess = false;
                    Global.Get().WriteToLog(e.Message);
                    Global.Get().WriteToLog("Error: " + e.Message);
                }

                try
                {
                    if (!Global.Get().SaveThrowFile)
                    {
                        File.Delete(Global.Get().ThrowXMLFilename);
                    }
                    if (Global.Get().ThrowSuccess)
                    {
                        Global.Get().WriteToLog("Throw Success");
                        Global.Get().WriteConfig();
                    }
                }
                catch (Exception ex2)
                {
                    Global.Get().WriteToLog("Error: " + ex2.Message);
                }

                CompleteConsole();
            }
        }

        // RunBehaviour
        public void RunBehaviour()
        {
            // The run is entered when negative or positive behaviour is enabled.
            if (Global.Get().RetrieveNegativeBehaviour || Global.Get().RetrievePositiveBehaviour)
            {
                // Negative behaviour needs only its Retrieve flag, while positive behaviour also
                // needs ValidParentalEngagement. If only positive is enabled and the licence check
                // fails, Info and Version are still written and thrown with no behaviour group.
                // Pupils are not extracted in this run, and IsHistoricalAttendance is left as an
                // earlier run set it.
                try
                {
                    StartConsole();
                    // This shares throw number 100 with the registration attendance runs.
                    Global.Get().ThrowNo = 100;
                    Global.Get().WriteToLog("Running Behaviour...");
                    Global.Get().OpenXMLTextWriter();
                    // There is no licence branch around the whole extract here, and no RowsCount
                    // or ExtractIsSuccess check before the throw. The file is sent whenever the
                    // steps before ThrowData finish without an exception.
                    Global.Get().ServerValidation();

                    GetInfo().RunLive();
                    GetVersion().RunLive();

                    if (Global.Get().RetrieveNegativeBehaviour)
                    {
                        Global.Get().NegativeBehaviour = GetNegativeBehaviour();
                        Global.Get().NegativeBehaviour.RunLive();
                    }

                    if (Global.Get().ValidParentalEngagement)
                    {
                        if (Global.Get().RetrievePositiveBehaviour)
                        {
                            Global.Get().PositiveBehaviour = GetPositiveBehaviour();
                            Global.Get().PositiveBehaviour.RunLive();
                        }
                    }

                    Global.Get().CloseXMLTextWriter();

                    MISDataThrower thrower = new MISDataThrower();
                    Global.Get().WriteToLog(Global.Get().ThrowXMLFilename);
                    thrower.FileInput(Global.Get().ThrowXMLFilename);
                    thrower.Target(Global.Get().FrogServer);
                    thrower.ThrowData();
                    Global.Get().ThrowSuccess = thrower.Success;
                }
                catch (Exception e)
                {
                    Global.Get().ThrowSuccess = false;
                    Global.Get().WriteToLog(e.Message);
                    Global.Get().WriteToLog("Error: " + e.Message);
                }

                try
                {
                    if (!Global.Get().SaveThrowFile)
                    {
                        File.Delete(Global.Get().ThrowXMLFilename);
                    }
                    if (Global.Get().ThrowSuccess)
                    {
                        Global.Get().WriteToLog("Throw Success");
                        Global.Get().WriteConfig();
                    }
                    // The writer was already closed on the success path. This second close covers
                    // the case where an exception skipped the first close.
                    Global.Get().CloseXMLTextWriter();
                }
                catch (Exception ex2)
                {
                    Global.Get().WriteToLog("Error: " + ex2.Message);
                }

                CompleteConsole();
            }
        }

        // Run a Full Historical Lesson Attendance
        public void RunFullLessonAttendance()
        {
            // This is the lesson counterpart of RunFullRegAttendance(): it runs from the start of
            // the current academic year up to now.
            DateTime from = AcademicYearFromDate(0);
            RunFullLessonAttendance(from, DateTime.Now);
        }

        // Run a Full Historical Lesson Attendance from input
        public void RunFullLessonAttendance(List<String> parameters)
        {
            // The parser handles -from, -to and -ay exactly as the registration parser does. It
            // has the same list-order overrides, the same padding to whole days and the same need
            // for a value after each flag.
            DateTime date_from = DateTime.Now;
            DateTime date_to = DateTime.Now;

            for (int i = 0; i < parameters.Count; i++)
            {
                switch (parameters[i].ToLower())
                {
                    case "-from":
                    {
                        String from = parameters[i + 1] + " 00:00:00";
                        DateTime.TryParse(from, out date_from);
                        break;
                    }
                    case "-to":
                    {
                        String to = parameters[i + 1] + " 23:59:59";
                        DateTime.TryParse(to, out date_to);
                        break;
                    }
                    case "-ay":
                    {
                        string inputAY = parameters[i + 1];
                        int AY = 0;
                        Int32.TryParse(inputAY, out AY);
                        date_from = AcademicYearFromDate(AY);
                        date_to = date_from.AddYears(1);
                        break;
                    }
                }
            }


            // The range goes on to the lesson attendance run, which applies it only to the
            // AttendanceLessons group.
            RunFullLessonAttendance(date_from, date_to);
        }

        // Run a Full Historical Lesson Attendance
        public void RunFullLessonAttendance(DateTime date_from, DateTime date_to)
        {
            // This is gated on RetrieveAttendanceLessons, and its throw is numbered 200. Unlike
            // the registration runs, the catch logs the whole exception rather than only its
            // message.
            if (Global.Get().RetrieveAttendanceLessons)
            {
                try
                {
                    StartConsole();
                    Global.Get().ThrowNo = 200;
                    Global.Get().WriteToLog("Running Historical Lesson Attendance...");
                    Global.Get().WriteToLog("From: " + date_from.ToShortDateString());
                    Global.Get().WriteToLog("To: " + date_to.ToShortDateString());
                    Global.Get().IsHistoricalAttendance = true;
                    Global.Get().OpenXMLTextWriter();
                    Global.Get().ServerValidation();

                    if (Global.Get().ValidParentalEngagement)
                    {
                        GetInfo().RunLive();
                        GetVersion().RunLive();
                        Global.Get().Pupils = GetPupils();
                        Global.Get().Pupils.RunLive();
                        Global.Get().LessonCodes = GetLessonCodes();
                        Global.Get().LessonCodes.RunLive();
                        Global.Get().AttendanceLessons = GetAttendanceLesson();
                        // The caller's range reaches the lesson attendance group here, while
                        // Pupils and LessonCodes above are extracted in full.
                        Global.Get().AttendanceLessons.RunLive(date_from, date_to);
                        Global.Get().CloseXMLTextWriter();

                        MISDataThrower thrower = new MISDataThrower();
                        Global.Get().WriteToLog(Global.Get().ThrowXMLFilename);
                        thrower.FileInput(Global.Get().ThrowXMLFilename);
                        thrower.Target(Global.Get().FrogServer);
                        thrower.ThrowData();
                        Global.Get().ThrowSuccess = thrower.Success;
                    }
                    else
                    {
                        Global.Get().WriteToLog("Licence Required");
                        Global.Get().CloseXMLTextWriter();
                    }
                }
                catch (Exception e)
                {
                    Global.Get().ThrowSuccess = false;
                    Global.Get().WriteToLog(e);
                }

                try
                {
                    if (!Global.Get().SaveThrowFile)
                    {
                        File.Delete(Global.Get().ThrowXMLFilename);
                    }
                    if (Global.Get().ThrowSuccess)
                    {
                        Global.Get().WriteToLog("Throw Success");
                        Global.Get().WriteConfig();
                    }
                }
                catch (Exception ex2)
                {
                    Global.Get().WriteToLog("Error: " + ex2.Message);
                }

                CompleteConsole();
            }
        }

        // Run historial lesson attendance (licensed function)
        private void RunHistoricalLessonAttendance()
        {
            // This is the lesson version of RunHistoricalRegAttendance. It has the same licence
            // gate and cleanup, numbers its throw 200 and calls AttendanceLessons.RunLive with no
            // range, and it is reached only through RunHistoricalAttendance.
            if (Global.Get().RetrieveAttendanceLessons)
            {
                try
                {
                    StartConsole();
                    Global.Get().ThrowNo = 200;
                    Global.Get().WriteToLog("Running Historical Lesson Attendance...");
                    Global.Get().IsHistoricalAttendance = true;
                    Global.Get().OpenXMLTextWriter();
                    Global.Get().ServerValidation();

                    if (Global.Get().ValidParentalEngagement)
                    {
                        GetInfo().RunLive();
                        GetVersion().RunLive();
                        Global.Get().Pupils = GetPupils();
                        Global.Get().Pupils.RunLive();
                        Global.Get().LessonCodes = GetLessonCodes();
                        Global.Get().LessonCodes.RunLive();
                        Global.Get().AttendanceLessons = GetAttendanceLesson();
                        Global.Get().AttendanceLessons.RunLive();
                        Global.Get().CloseXMLTextWriter();

                        MISDataThrower thrower = new MISDataThrower();
                        Global.Get().WriteToLog(Global.Get().ThrowXMLFilename);
                        thrower.FileInput(Global.Get().ThrowXMLFilename);
                        thrower.Target(Global.Get().FrogServer);
                        thrower.ThrowData();
                        Global.Get().ThrowSuccess = thrower.Success;
                    }
                    else
                    {
                        Global.Get().WriteToLog("Licence Required");
                        Global.Get().CloseXMLTextWriter();
                    }
                }
                catch (Exception e)
                {
                    Global.Get().ThrowSuccess = false;
                    Global.Get().WriteToLog(e);
                }

                try
                {
                    if (!Global.Get().SaveThrowFile)
                    {
                        File.Delete(Global.Get().ThrowXMLFilename);
                    }
                    if (Global.Get().ThrowSuccess)
                    {
                        Global.Get().WriteToLog("Throw Success");
                        Global.Get().WriteConfig();
                    }
                }
                catch (Exception ex2)
                {
                    Global.Get().WriteToLog("Error: " + ex2.Message);
                }

                CompleteConsole();
            }
        }

        public void RunHistoricalAttendance()
        {
            // Lesson attendance runs first and is skipped on a merge non-master, where Merge is
            // set and MergeMaster is not. Registration attendance is always attempted. Each
            // sub-run opens and closes its own writer and sends its own throw. The lesson run's
            // ThrowSuccess does not stop the registration run, which ends with ThrowNo at 100.
            bool runLessonAttendance = true;
            if (Global.Get().Merge && !Global.Get().MergeMaster)
            {
                runLessonAttendance = false;
            }

            if (runLessonAttendance)
            {
                RunHistoricalLessonAttendance();
            }

            RunHistoricalRegAttendance();
        }

        // Run Assessment.
        public void RunAssessment()
        {
            StartConsole();
            Global.Get().WriteToLog("Running Assessment...");

            // Consecutive assessment runs number upward from 300. A ThrowNo of 0, 100 or 200
            // becomes 300, while 300 becomes 301 and 305 becomes 306. The counter lives on Global,
            // so it rises only across calls sharing that state, and RunLive and the attendance
            // runs reset it.
            if (Global.Get().ThrowNo >= 300)
            {
                Global.Get().ThrowNo = Global.Get().ThrowNo + 1;
            }
            else
            {
                Global.Get().ThrowNo = 300;
            }


            // Validation happens before the writer opens, and its result is only logged. Info,
            // Version and Pupils run regardless, while ValidParentalEngagement then gates every
            // assessment group.
            Global.Get().ServerValidation();
            Global.Get().WriteToLog("Server Valid: " + Global.Get().ValidServer);
            Global.Get().WriteToLog("Parental Engagement: " + Global.Get().ValidParentalEngagement);
            Global.Get().WriteToLog("Opening Xml Writer...");
            Global.Get().OpenXMLTextWriter();
            Global.Get().WriteToLog("Xml Writer Opened.");

            //MANDATORY
            GetInfo().RunLive();
            GetVersion().RunLive();
            Global.Get().Pupils = GetPupils();
            Global.Get().Pupils.RunLive();

            if (Global.Get().ValidParentalEngagement)
            {
                if (Global.Get().RetrieveTemplates)
                {
                    Global.Get().Templates = GetTemplates();
                    Global.Get().Templates.RunLive();
                }
                if (Global.Get().RetrieveAspects)
                {
                    // TALink is extracted just before Aspects, under the same RetrieveAspects
                    // flag. The two are always written together or not at all.
                    Global.Get().TALink = GetTALinks();
                    Global.Get().TALink.RunLive();
                    Global.Get().Aspects = GetAspects();
                    Global.Get().Aspects.RunLive();
                }
                if (Global.Get().RetrieveResults)
                {
                    Global.Get().Results = GetResults();
                    Global.Get().Results.RunLive();
                }
                if (Global.Get().RetrieveResultsets)
                {
                    Global.Get().Resultsets = GetResultsets();
                    Global.Get().Resultsets.RunLive();
                }
            }

            Global.Get().WriteToLog("Closing Xml Writer...");
            Global.Get().CloseXMLTextWriter();
            Global.Get().WriteToLog("Xml Writer closed.");

            //THROW
            MISDataThrower thrower = new MISDataThrower();
            Global.Get().WriteToLog("Loading Xml File...");
            // FileInput and Target run outside the try, so an exception from either leaves
            // RunAssessment before cleanup and CompleteConsole.
            thrower.FileInput(Global.Get().ThrowXMLFilename);
            thrower.Target(Global.Get().FrogServer);

            try
            {
                // The upload needs at least one main-roll pupil, a successful file load and
                // target, and a successful extract. Otherwise no data is sent and ThrowSuccess is
                // false.
                if (Global.Get().Pupils.RowsCount > 0 && thrower.Success && Global.Get().ExtractIsSuccess)
                {
                    Global.Get().WriteToLog("Throwing Xml...");
                    thrower.ThrowData();
                    Global.Get().ThrowSuccess = thrower.Success;
                }
                else
                {
                    Global.Get().ThrowSuccess = false;
                    Global.Get().WriteToLog("Not throwing Xml. Extract Failed.");
                }
            }
            catch (Exception ex)
            {
                Global.Get().WriteToLog(ex);
            }

            // This delete is outside any try. File.Delete does nothing if the file is already
            // gone, and WriteConfig follows only when the throw succeeded.
            if (!Global.Get().SaveThrowFile)
            {
                File.Delete(Global.Get().ThrowXMLFilename);
            }
            if (Global.Get().ThrowSuccess)
            {
                Global.Get().WriteToLog("Throw Success.");
                Global.Get().WriteConfig();
            }

            CompleteConsole();
        }

        // Run Live Extract
        public void RunLive()
        {
            StartConsole();
            // ThrowNo 0 and IsHistoricalAttendance false are reset at the start, because the
            // historical runs and RunAssessment leave other values on Global.
            Global.Get().ThrowNo = 0;
            Global.Get().WriteToLog("Running Live...");
            Global.Get().IsHistoricalAttendance = false;
            Global.Get().WriteToLog("Validating " + Global.Get().FrogServer);
            // The validation outcome is logged here and gates nothing directly. However,
            // ValidParentalEngagement, read after this call, decides attendance, positive
            // behaviour and SEN needs below.
            Global.Get().ServerValidation();
            Global.Get().WriteToLog("Server Valid: " + Global.Get().ValidServer);
            Global.Get().WriteToLog("Parental Engagement: " + Global.Get().ValidParentalEngagement);
            Global.Get().WriteToLog("Opening Xml Writer...");
            Global.Get().OpenXMLTextWriter();
            Global.Get().WriteToLog("Xml Writer Opened.");

            //MANDATORY
            GetInfo().RunLive();
            GetVersion().RunLive();

            // PRE-ADMINS & GUESTS
            if (Global.Get().RetrieveGuestPupils)
            {
                // Guest and pre-admin pupils are written before the main roll, and each briefly
                // occupies Global.Pupils. GetPupils below overwrites that slot, so from then on
                // Global.Pupils holds the main roll.
                Global.Get().Pupils = GetGuestPupils();
                Global.Get().Pupils.RunLive();
            }
            if (Global.Get().RetrievePreAdminPupils)
            {
                Global.Get().Pupils = GetPreAdminPupils();
                Global.Get().Pupils.RunLive();
            }

            //OPTIONAL
            Global.Get().Pupils = GetPupils();
            // Info, Version, the main Pupils group, Teachers, Classes and Members run with no
            // Retrieve flag or licence check. Every other group below depends on at least one
            // flag.
            Global.Get().Pupils.RunLive();

            if (Global.Get().RetrieveReg)
            {
                Global.Get().Registration = GetReg();
                Global.Get().Registration.RunLive();
            }

            Global.Get().Teachers = GetTeachers();
            Global.Get().Teachers.RunLive();

            if (Global.Get().RetrieveStaff)
            {
                Global.Get().Staff = GetStaff();
                Global.Get().Staff.RunLive();
            }

            if (Global.Get().RetrieveReg)
            {
                Global.Get().Registration = GetReg();
                Global.Get().Registration.RunLive();
            }

            Global.Get().Classes = GetClasses();
            Global.Get().Classes.RunLive();
            Global.Get().Members = GetMembers();
            Global.Get().Members.RunLive();

            if (Global.Get().RetrieveAttendanceSummary)
            {
                Global.Get().AttendanceSummary = GetAttendanceSummary();
                Global.Get().AttendanceSummary.RunLive();
            }

            if (Global.Get().RetrieveLessonCodes)
            {
                Global.Get().LessonCodes = GetLessonCodes();
                Global.Get().LessonCodes.RunLive();
            }

            if (Global.Get().ValidParentalEngagement)
            {
                // A merge non-master, with Merge on and MergeMaster off, skips lesson and
                // registration attendance. Below, the same condition skips day events, period
                // events and period instances, while class periods still run.
                bool runAttendance = true;
                if (Global.Get().Merge && !Global.Get().MergeMaster)
                {
                    runAttendance = false;
                }

                if (runAttendance)
                {
                    if (Global.Get().RetrieveAttendanceLessons)
                    {
                        Global.Get().AttendanceLessons = GetAttendanceLesson();
                        Global.Get().AttendanceLessons.RunLive();
                    }

                    if (Global.Get().RetrieveAttendanceReg)
                    {
                        Global.Get().AttendanceReg = GetAttendanceReg();
                        Global.Get().AttendanceReg.RunLive();
                    }
                }
            }

            // Negative behaviour needs only its flag, while positive behaviour, like SEN needs
            // further down, also needs ValidParentalEngagement.
            if (Global.Get().RetrieveNegativeBehaviour)
            {
                Global.Get().NegativeBehaviour = GetNegativeBehaviour();
                Global.Get().NegativeBehaviour.RunLive();
            }

            if (Global.Get().ValidParentalEngagement)
            {
                if (Global.Get().RetrievePositiveBehaviour)
                {
                    Global.Get().PositiveBehaviour = GetPositiveBehaviour();
                    Global.Get().PositiveBehaviour.RunLive();
                }
            }
            
            
            // This repeats the merge test used for attendance, so a merge non-master writes no day
            // or period events.
            bool runPeriod = true;
            if (Global.Get().Merge && !Global.Get().MergeMaster)
            {
                runPeriod = false;
            }

            if (Global.Get().RetrieveClassPeriod)
            {
                Global.Get().ClassPeriod = GetClassPeriod();
                Global.Get().ClassPeriod.RunLive();
            }

            if (runPeriod && Global.Get().RetrieveDayEvents)
            {
                Global.Get().DayEvents = GetDayEvents();
                Global.Get().DayEvents.RunLive();
            }

            if (Global.Get().RetrieveDiary)
            {
                Global.Get().Diary = GetDiary();
                Global.Get().Diary.RunLive();
            }

            if (Global.Get().RetrieveGrades)
            {
                Global.Get().Grades = GetGrades();
                Global.Get().Grades.RunLive();
            }

            if (Global.Get().RetrieveGradesetHistory)
            {
                Global.Get().GradesetHistory = GetGradesetHistory();
                Global.Get().GradesetHistory.RunLive();
            }

            if (Global.Get().RetrieveGradesets)
            {
                Global.Get().Gradesets = GetGradesets();
                Global.Get().Gradesets.RunLive();
            }

            // Parents and pre-admin parents share Global.Parents. When both flags are set, the
            // pre-admin group is what remains stored after this step.
            if (Global.Get().RetrieveParents)
            {
                Global.Get().Parents = GetParents();
                Global.Get().Parents.RunLive();
            }
            if (Global.Get().RetrievePreAdminParents)
            {
                Global.Get().Parents = GetPreAdminParents();
                Global.Get().Parents.RunLive();
            }

            if (runPeriod)
            {
                if (Global.Get().RetrievePeriodEvents)
                {
                    Global.Get().PeriodEvents = GetPeriodEvents();
                    Global.Get().PeriodEvents.RunLive();
                }
                if (Global.Get().RetrievePeriodInstances)
                {
                    Global.Get().PeriodInstances = GetPeriodInstances();
                    Global.Get().PeriodInstances.RunLive();
                }
            }

            if (Global.Get().RetrieveRooms)
            {
                Global.Get().Rooms = GetRooms();
                Global.Get().Rooms.RunLive();
            }

            if (Global.Get().ValidParentalEngagement)
            {
                if (Global.Get().RetrieveSenNeeds)
                {
                    Global.Get().SenNeeds = GetSenNeeds();
                    Global.Get().SenNeeds.RunLive();
                }
            }

            if (Global.Get().RetrieveSubjects)
            {
                Global.Get().Subjects = GetSubjects();
                Global.Get().Subjects.RunLive();
            }

            if (Global.Get().RetrieveAddresses)
            {
                Global.Get().Addresses = GetAddresses();
                Global.Get().Addresses.RunLive();
            }

            //THROW
            Global.Get().WriteToLog("Closing Xml Writer...");
            // All groups are done at this point. Closing the writer before FileInput puts the
            // complete XML on disk for the thrower to load.
            Global.Get().CloseXMLTextWriter();
            Global.Get().WriteToLog("Xml Writer closed.");

            MISDataThrower thrower = new MISDataThrower();
            Global.Get().WriteToLog("Loading Xml File...");
            thrower.FileInput(Global.Get().ThrowXMLFilename);
            Global.Get().WriteToLog("Setting Target: " + Global.Get().FrogServer);
            thrower.Target(Global.Get().FrogServer);
            Global.Get().WriteToLog("Target Set");

            try
            {
                // Only the last group assigned to Global.Pupils is counted here, which is the main
                // roll. Guest and pre-admin pupils written earlier do not count
                // towards RowsCount. thrower.Success is read before ThrowData, so it reports
                // whether FileInput and Target succeeded. Afterwards it reports the upload.
                if (Global.Get().Pupils.RowsCount > 0 && thrower.Success && Global.Get().ExtractIsSuccess)
                {
                    Global.Get().WriteToLog("Throwing Xml...");
                    thrower.ThrowData();
                    Global.Get().ThrowSuccess = thrower.Success;
                }
                else
                {
                    // Each failed condition is logged on its own line before the shared message,
                    // so the log shows which of the three blocked the throw.
                    if (Global.Get().Pupils.RowsCount == 0)
                        Global.Get().WriteToLog("NO PUPILS");
                    if (!thrower.Success)
                        Global.Get().WriteToLog("THROW FAILED");
                    if (!Global.Get().ExtractIsSuccess)
                        Global.Get().WriteToLog("EXTRACT FAILED");

                    Global.Get().ThrowSuccess = false;
                    Global.Get().WriteToLog("Not throwing Xml. Extract Failed.");
                }
            }
            catch (Exception ex)
            {
                Global.Get().WriteToLog(ex);
            }

            // The throw file is removed here. Unlike the other runs, RunLive does not call
            // WriteConfig on success; RunPostRequirements does that when it is called.
            if (!Global.Get().SaveThrowFile)
            {
                File.Delete(Global.Get().ThrowXMLFilename);
            }
            if (Global.Get().ThrowSuccess)
            {
                Global.Get().WriteToLog("Throw Success.");
            }

            // The live banner is closed before any historical run starts, and each historical run
            // calls StartConsole itself, so each run logs its own RUNNING and FINISHED pair.
            CompleteConsole();

            // historical attendance
            if (Global.Get().ThrowSuccess)
            {
                // Historical attendance follows only a successful live throw, and only when
                // HistoricalAttendance is set. It overwrites ThrowNo, IsHistoricalAttendance and
                // ThrowSuccess, so a later RunPostRequirements acts on the last historical run's
                // outcome.
                if (Global.Get().HistoricalAttendance)
                {
                    RunHistoricalAttendance();
                }
            }
        }

        // RunPreRequirements if required
        private bool RunPreRequirements()
        {
            // This is called only from the constructors, and only the MISApplication constructor
            // stores the returned value.
            return PreRequirements();
        }
        
        // RunPostRequirements if required
        public bool RunPostRequirements()
        {
            // This repeats the per-run cleanup: the throw file is deleted unless SaveThrowFile is
            // set, WriteConfig runs if the last run left ThrowSuccess true, and the subclass's
            // PostRequirements result is returned as is. After RunLive, this supplies the
            // WriteConfig that RunLive skips.
            if (!Global.Get().SaveThrowFile)
            {
                File.Delete(Global.Get().ThrowXMLFilename);
            }
            if (Global.Get().ThrowSuccess)
            {
                Global.Get().WriteConfig();
            }

            return PostRequirements();
        }

        // Start Console
        protected void StartConsole()
        {
            // Each run calls StartConsole and CompleteConsole as a pair, so the RUNNING and
            // FINISHED lines between the hash rules bracket that run's log entries. The second
            // WriteToLog argument is false only on the spacing and rule lines.
            Global.Get().WriteToLog("Running MIS Extractor.");
            Global.Get().WriteToLog("", false);
            Global.Get().WriteToLog("", false);
            Global.Get().WriteToLog("#########################################", false);
            Global.Get().WriteToLog("RUNNING");
        }

        // End Console
        protected void CompleteConsole()
        {
            // These lines mirror StartConsole in reverse order, closing the hash-rule bracket that
            // StartConsole opened.
            Global.Get().WriteToLog("FINISHED");
            Global.Get().WriteToLog("#########################################", false);
            Global.Get().WriteToLog("", false);
            Global.Get().WriteToLog("MIS Extractor Completed.");
        }
    }
}
