/*
 * Supplies the MIS-specific pieces to the MISExtractor base class. The constructor passes in the
 * application descriptor. PreRequirements copies credentials and server settings into LanvaRa's
 * globals, logs in, and checks the remote server's version against a minimum. PostRequirements
 * cleans up the connect ini when one was configured. Each Get method returns a new group object
 * per call with no caching. The photo methods log and swallow errors and return whatever list they
 * got.
 */
using System;
using System.Collections.Generic;
using MISExtractor;
using MISExtractor.Groups;
using SIMSExtractorLibrary.Groups;
using LanvaRa;

namespace SIMSExtractorLibrary
{
    public sealed class SIMSExtractorLibrary : MISExtractor.MISExtractor
    {
        /// <summary>
        /// The base class receives the application entry that MISGeneric returns for
        /// MISApplications.SIMS.
        /// </summary>
        public SIMSExtractorLibrary() : base(WelsaNo.MIS.MISGeneric.Get().GetApplication(WelsaNo.MIS.MISApplications.SIMS))
        { }

        /// <summary>
        /// Returns true only when login succeeded and the remote version is valid. The version
        /// check still runs and logs after a failed login, but it can only turn the result false.
        /// </summary>
        protected override bool PreRequirements()
        {
            MISExtractor.Global.Get().WriteToLog("Extractor Version: " + Global.Get().VersionNumber);
            // SIMS library debug output (a connect.ini swap or restore that failed) goes to the log.
            LanvaRa.Global.Get().DebugMessage += new LanvaRa.Global.DebugMessageHandler(MISExtractor.Global.Get().WriteToLog);
            
            // set truck variables
            LanvaRa.Global.Get().SIMSUser.Username = MISExtractor.Global.Get().UserID;
            LanvaRa.Global.Get().SIMSUser.Password = MISExtractor.Global.Get().Password;
            LanvaRa.Global.Get().SIMSServer.DatabaseName = MISExtractor.Global.Get().DatabaseName;
            LanvaRa.Global.Get().SIMSServer.ServerName = MISExtractor.Global.Get().SimsServer;
            // The configured connect ini setting is handed to LanvaRa. PostRequirements later
            // calls CleanConnectIni when this same setting is non-empty.
            LanvaRa.Global.Get().GetSIMSIni(Global.Get().SimsConnectIni);

            // request log in
            MISExtractor.Global.Get().WriteToLog("Logging into SIMS");
            // Login uses the server and database names just copied into the settings above.
            bool loggedIn = LanvaRa.Login.Get().LogInUser(MISExtractor.Global.Get().SimsServer, MISExtractor.Global.Get().DatabaseName);

            if (loggedIn)
            {
                MISExtractor.Global.Get().WriteToLog("Login Successful");
            }
            else
            {
                // On failure the library's own error text is logged, and the method goes on to the
                // version check.
                MISExtractor.Global.Get().WriteToLog(LanvaRa.Login.Get().ErrorMessage);
            }

            // check that the frog server is the corect version!
            MISExtractor.Global.Get().WriteToLog("Checking Frog Server Version. Min Required: " + Global.Get().MinFrogVersion.ToString());
            int ver = 0;
            // TryParse leaves ver at 0 when the returned text is not an integer, so a non-numeric
            // or empty reply counts as a failed lookup.
            Int32.TryParse(WelsaNo.FrogServer.Get().FrogVersion(MISExtractor.Global.Get().FrogServer), out ver);
            // A reported version of 0 is also treated as a failed lookup, not as an old version.
            if (ver == 0)
            {
                MISExtractor.Global.Get().WriteToLog("Getting Frog Version Failed.");
                loggedIn = false;
            }
            else if (ver < Global.Get().MinFrogVersion)
            {
                MISExtractor.Global.Get().WriteToLog("Frog Version is not valid for this Extractor:");
                MISExtractor.Global.Get().WriteToLog("Extractor Requires Minimum Version: " + Global.Get().MinFrogVersion.ToString());
                MISExtractor.Global.Get().WriteToLog("Frog Server Version: " + ver.ToString());
                // For example, a server reporting 7 against a minimum of 8 fails here even after a
                // successful login.
                loggedIn = false;
            }
            else
            {
                MISExtractor.Global.Get().WriteToLog("Frog Server Version is Valid.");
            }
            // This value combines the login outcome with the version check.
            return loggedIn;
        }

        /// <summary>
        /// With no connect ini setting, cleanup is skipped and the step succeeds; otherwise the
        /// result is whatever CleanConnectIni returns.
        /// </summary>
        protected override bool PostRequirements()
        {
            bool success = true;
            if (Global.Get().SimsConnectIni != string.Empty)
            {
                success = LanvaRa.Global.Get().CleanConnectIni();
            }
            return success;
        }

        /// <summary>
        /// Each factory below builds a new group object on every call, so no state is carried
        /// between calls through these objects.
        /// </summary>
        protected override MISAddress GetAddresses()
        {
            return new SIMSAddresses();
        }

        protected override MISAspect GetAspects()
        {
            return new SIMSAspect();
        }

        protected override MISAttendanceSummary GetAttendanceSummary()
        {
            return new SIMSAttendanceSummary();
        }

        protected override MISAttendanceLesson GetAttendanceLesson()
        {
            return new SIMSAttendanceLessons();
        }

        protected override MISAttendanceReg GetAttendanceReg()
        {
            return new SIMSAttendanceReg();
        }

        protected override MISBehaviour GetNegativeBehaviour()
        {
            return new SIMSNegativeBehaviour();
        }

        protected override MISBehaviour GetPositiveBehaviour()
        {
            return new SIMSPositiveBehaviour();
        }

        protected override MISClasses GetClasses()
        {
            return new SIMSClasses();
        }

        protected override MISClassPeriod GetClassPeriod()
        {
            return new SIMSClassPeriod();
        }

        protected override MISDayEvents GetDayEvents()
        {
            return new SIMSDayEvents();
        }

        protected override MISDiary GetDiary()
        {
            return new SIMSDiary();
        }

        protected override MISGrades GetGrades()
        {
            return new SIMSGrades();
        }

        protected override MISGradesetHistory GetGradesetHistory()
        {
            return new SIMSGradesetHistory();
        }

        protected override MISGradesets GetGradesets()
        {
            return new SIMSGradesets();
        }

        protected override MISInfo GetInfo()
        {
            return new SIMSInfo();
        }

        protected override MISLessonCodes GetLessonCodes()
        {
            return new SIMSLessonCodes();
        }

        protected override MISMembers GetMembers()
        {
            return new SIMSMembers();
        }

        protected override MISParents GetParents()
        {
            // GetParents and GetPreAdminParents construct the same class and differ only in this
            // flag.
            return new SIMSParents(false);
        }

        protected override MISParents GetPreAdminParents()
        {
            return new SIMSParents(true);
        }

        protected override MISPeriodEvents GetPeriodEvents()
        {
            return new SIMSPeriodEvents();
        }

        protected override MISPeriodInstances GetPeriodInstances()
        {
            return new SIMSPeriodInstances();
        }

        protected override MISPupils GetPupils()
        {
            return new SIMSPupils();
        }

        protected override MISPupils GetGuestPupils()
        {
            // GetGuestPupils passes a single true, while GetPreAdminPupils below passes false then
            // true.
            return new SIMSPupils(true);
        }

        protected override MISPupils GetPreAdminPupils()
        {
            return new SIMSPupils(false, true);
        }

        protected override MISReg GetReg()
        {
            return new SIMSReg();
        }

        protected override MISReports Reports()
        {
            return new SIMSReports();
        }

        protected override MISResults GetResults()
        {
            return new SIMSResults();
        }

        protected override MISRooms GetRooms()
        {
            return new SIMSRooms();
        }

        protected override MISSession GetSessions()
        {
            return new SIMSSessions();
        }

        protected override MISSenNeeds GetSenNeeds()
        {
            return new SIMSSenNeeds();
        }

        protected override MISStaff GetStaff()
        {
            return new SIMSStaff();
        }

        protected override MISSubjects GetSubjects()
        {
            return new SIMSSubjects();
        }

        protected override MISTeachers GetTeachers()
        {
            return new SIMSTeachers();
        }

        protected override MISTimetableModels GetTimetableModels()
        {
            return new SIMSTimetableModels();
        }

        protected override MISVersion GetVersion()
        {
            return new SIMSVersion();
        }

        protected override MISMarksheets GetMarksheets()
        {
            return new SIMSMarksheets();
        }


        protected override MISTemplates GetTemplates()
        {
            return new SIMSTemplates();
        }

        protected override MISResultSets GetResultsets()
        {
            return new SIMSResultSets();
        }


        protected override MISTALink GetTALinks()
        {
            return new SIMSTALink();
        }
        protected override MISTMLink GetTMLinks()
        {
            return new SIMSTMLink();
        }

        /// <summary>
        /// The Photos object is created outside the try, so only failures inside GetPupilPhotos are
        /// caught. They are logged, and an empty list is returned.
        /// </summary>
        protected override List<string> GetPupilPhotos()
        {
            MISExtractor.Global.Get().WriteToLog("Extracting Pupil Photos");
            List<string> photosWritten = new List<string>();
            LanvaRa.Photos.Photos thePhotos = new LanvaRa.Photos.Photos();
                                   
            try
            {
                photosWritten = thePhotos.GetPupilPhotos();
            }
            catch (Exception ex)
            {
                MISExtractor.Global.Get().WriteToLog(ex);
            }
            return photosWritten;
        }

        /// <summary>
        /// Same shape as GetPupilPhotos: a failure while fetching staff photos is logged and yields
        /// an empty list.
        /// </summary>
        protected override List<string> GetStaffPhotos()
        {
            MISExtractor.Global.Get().WriteToLog("Extracting Staff Photos");
            List<string> photosWritten = new List<string>();
            LanvaRa.Photos.Photos thePhotos = new LanvaRa.Photos.Photos();           
                       
            try
            {
                photosWritten = thePhotos.GetStaffPhotos();
            }
            catch (Exception ex)
            {
                MISExtractor.Global.Get().WriteToLog(ex);
            }
            return photosWritten;
        }

        
    }
}
