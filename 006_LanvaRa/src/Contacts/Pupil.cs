/*
 * Builds a flat pupil record either from a report row of strings or from SIMS, where a student
 * summary triggers a full student load. On the SIMS path, the summary and the full student are
 * kept only until Populate has copied names, dates, enrolment status, registration group and
 * addresses and, if asked, saved the photo. Populate then drops both and forces a garbage
 * collection. After construction the record stands alone, most fields have setters, and GetResults
 * queries SIMS again by the pupil id for assessment results.
 */
using System;
using System.Collections.Generic;
using SIMS.Entities;
using SIMS.Processes;
using System.Drawing;
using LanvaRa.Assessment;
using LanvaRa.Timetable;
using WelsaNo;
using LanvaRa.Attendance;
using RegistrationGroup = LanvaRa.Timetable.RegistrationGroup;
using Result = LanvaRa.Assessment.Result;


namespace LanvaRa.Contacts
{
    /// <summary>
    /// A Wrapper class that makes retrieving of data from SIMS much easier
    /// </summary>
    public class Pupil
    {
        #region vars
        private int id;
        private string legalForename = String.Empty;
        private string chosenForename = String.Empty;
        private string middleName = String.Empty;
        private string legalSurname = String.Empty;
        private string chosenSurname = String.Empty;
        private string gender = String.Empty;
        private string uniquePupilNumber = String.Empty;
        private string admissionNumber = String.Empty;
        private string year = String.Empty;
        private string mainImage = String.Empty;

        private bool isLeaver = false;
        private string regGroup = String.Empty;
        private string regGroupId = String.Empty;
        private bool hasPhoto = false;
        /// <summary>
        /// Filled by Populate with one Address per SIMS address. The Addresses property hands out
        /// this same list, so changes a caller makes to it change the pupil's list.
        /// </summary>
        private List<Address> addresses = new List<Address>();
        /// <summary>
        /// Stays NotSet for pupils built from a report row. Otherwise it is chosen by the enrolment
        /// switch in Populate.
        /// </summary>
        private EnrolmentStatus status = EnrolmentStatus.NotSet;
        private RegistrationGroup registrationGroup;
        private string addressee = string.Empty;
        private string frogReference = string.Empty;
        private DateTime dateOfBirth = DateTime.MinValue;
        private DateTime dateOfAdmission = DateTime.MinValue;
        /// <summary>
        /// Held only during Populate. It is set to null at the end of a Populate that completes, so
        /// SIMSStudent then returns null.
        /// </summary>
        private SIMS.Entities.Student simsStudent;
        /// <summary>
        /// Needed by Populate for the year group and by GetPhoto for the image. It is cleared at
        /// the end of a Populate that completes.
        /// </summary>
        private StudentSummary simsStudentSummary;
        private List<AttendanceLesson> attendanceLesson = new List<AttendanceLesson>();
        private List<AttendanceReg> attendanceReg = new List<AttendanceReg>();
        #endregion

        #region Lets

        public int ID
        {
            get { return id; }
        }

        public string LegalForename
        {
            get { return this.legalForename; }
            set { legalForename = value; }
        }

        public string ChosenForename
        {
            get { return this.chosenForename; }
            set { chosenForename = value; }
        }

        public string MiddleName
        {
            get { return this.middleName; }
            set { middleName = value; }
        }

        public string LegalSurname
        {
            get { return this.legalSurname; }
            set { legalSurname = value; }
        }

        public string ChosenSurname
        {
            get { return this.chosenSurname; }
            set { chosenSurname = value; }
        }

        public string Gender
        {
            get { return this.gender; }
            set { gender = value; }
        }

        public string UniquePupilNumber
        {
            get { return this.uniquePupilNumber; }
            set { uniquePupilNumber = value; }
        }

        public string AdmissionNumber
        {
            get { return this.admissionNumber; }
            set { admissionNumber = value; }
        }

        public string Year
        {
            get { return this.year; }
            set { year = value; }
        }

        public string MainImage
        {
            get { return this.mainImage; }
            set { mainImage = value; }
        }
        public string RegGroup
        {
            get { return regGroup; }
        }
        public string RegGroupId
        {
            get { return regGroupId; }
        }

        public bool IsLeaver
        {
            get { return isLeaver; }
            set { isLeaver = value; }
        }

        public bool HasPhoto
        {
            get { return hasPhoto; }
        }

        public EnrolmentStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        public string FrogReference
        {
            // Built on each read from the school prefix and the id, so pupil 305 gets the prefix
            // followed by 305.
            get { return School.Get().SchoolReference() + id.ToString(); }
        }
        public RegistrationGroup RegistrationGroup
        {
            get { return registrationGroup; }
        }
        public string Addressee
        {
            get { return addressee; }
        }
        public List<Address> Addresses
        {
            get { return addresses; }
        }
        public DateTime DateOfBirth
        {
            get { return this.dateOfBirth; }
            set { this.dateOfBirth = value; }
        }
        public DateTime DateOfAdmission
        {
            get { return this.dateOfAdmission; }
            set { this.dateOfAdmission = value; }
        }
        public SIMS.Entities.Student SIMSStudent
        {
            get { return this.simsStudent; }
        }
        public List<AttendanceLesson> AttendanceLesson
        {
            get { return this.attendanceLesson; }
        }
        public List<AttendanceReg> AttendanceReg
        {
            get { return this.attendanceReg; }
        }
        #endregion

        #region Destructor
        ~Pupil()
        {
            //Dispose of variables that believe they are important
            this.registrationGroup = null;
            this.simsStudent = null;
        }
        #endregion

        #region default constructor
        
        public Pupil() { }

        #endregion

        #region Pupils From PupilGateway

        /// <summary>
        /// Expects at least 14 entries: 0 id, 1 chosen forename, 2 legal forename, 3 middle name, 4
        /// chosen surname, 5 legal surname, 6 birth date, 7 gender, 8 admission date, 9 year, 12
        /// UPN and 13 admission number. Entries 10 and 11 are not read. A shorter array throws
        /// IndexOutOfRangeException, and non-numeric or unparsable text throws from Int32.Parse or
        /// DateTime.Parse.
        /// </summary>
        public Pupil(string[] reportArray)
        {
            this.id = Int32.Parse(reportArray[0]);
            this.legalForename = reportArray[2];
            this.middleName = reportArray[3];
            this.chosenForename = reportArray[1];
            this.legalSurname = reportArray[5];
            this.chosenSurname = reportArray[4];
            // DateTime.Parse reads the text with the current culture, so the order of day and
            // month in the report must match the machine's settings.
            this.dateOfBirth = DateTime.Parse(reportArray[6]);
            this.gender = WelsaNo.MIS.MISGeneric.Get().Gender(reportArray[7]);
            this.year = reportArray[9];
            this.DateOfAdmission = DateTime.Parse(reportArray[8]);
            this.uniquePupilNumber = reportArray[12];
            this.admissionNumber = reportArray[13];
        }

        #endregion

        #region Pupils From SIMS

        /// <summary>
        /// Loads the full SIMS student for the summary's id as of now, then copies it through
        /// Populate without the photo. Populate's success flag is not kept, so a failure leaves
        /// only the fields that were copied before it.
        /// </summary>
        public Pupil(StudentSummary simsStudentSummary)
        {
            
            this.simsStudentSummary = simsStudentSummary;

            EditStudentInformation esi = new EditStudentInformation();
            esi.Load(new Person(simsStudentSummary.ID), DateTime.Now);
            this.simsStudent = esi.Student;
            Populate();
        }
        /// <summary>
        /// Makes the same load as the one-argument constructor but passes getPhoto on, so the photo
        /// is saved while the summary is still held.
        /// </summary>
        public Pupil(StudentSummary simsStudentSummary, bool getPhoto)
        {

            this.simsStudentSummary = simsStudentSummary;

            EditStudentInformation esi = new EditStudentInformation();
            esi.Load(new Person(simsStudentSummary.ID), DateTime.Now);
            this.simsStudent = esi.Student;
            Populate(getPhoto);
        }
        

        private bool Populate()
        {
            return Populate(false);
        }
        /// <summary>
        /// Everything runs inside one catch-all. Any exception ends the copy and returns false,
        /// leaving the earlier fields set and both SIMS objects still referenced. SIMS Forename and
        /// LegalSurname fill the legal names, while ChosenName and Surname fill the chosen ones.
        /// </summary>
        private bool Populate(bool getPhoto)
        {
            try
            {
                this.id = this.simsStudent.ID;
                this.legalForename = this.simsStudent.Forename;
                this.chosenForename = this.simsStudent.ChosenName;
                this.middleName = this.simsStudent.MiddleName;
                
                this.legalSurname = this.simsStudent.LegalSurname;
                this.chosenSurname = this.simsStudent.Surname;

                this.gender = WelsaNo.MIS.MISGeneric.Get().Gender(this.simsStudent.Gender.ToString());
                this.uniquePupilNumber = this.simsStudent.UPN;
                this.admissionNumber = this.simsStudent.AdmissionNumber;

                this.dateOfBirth = this.simsStudent.DateOfBirth;
                this.dateOfAdmission = this.simsStudent.DateOfAdmission;
                // The year group comes from the summary, not from the full student, and is trimmed
                // of surrounding spaces.
                this.year = this.simsStudentSummary.YearGroup.Trim();
                this.isLeaver = simsStudent.IsLeaver;

                // With this inner catch, a missing enrolment status, where ToString on null
                // throws, gives NotSet instead of abandoning the whole copy. Main and subsidiary
                // dual registration both map to DualRegistration, and any unlisted text maps to
                // NotSet.
                try
                {
                    switch ( this.simsStudent.DFESEnrolmentStatus.ToString())
                    {
                        case "Single Registration":
                            this.status = EnrolmentStatus.SingleRegistration;
                            break;
                        case "Main - Dual Registration":
                            this.status = EnrolmentStatus.DualRegistration;
                            break;
                        case "Subsidiary - Dual Registration":
                            this.status = EnrolmentStatus.DualRegistration;
                            break;
                        case "Guest pupil":
                            this.status = EnrolmentStatus.Guest;
                            break;
                        default :
                            this.status = EnrolmentStatus.NotSet;
                            break;

                    }
                }
                catch 
                {
                    this.status = EnrolmentStatus.NotSet;
                }

                // The group is looked up in the shared RegistrationGroups object by the student's
                // RegGroup value.
                this.registrationGroup = RegistrationGroups.Get().GetRegistrationGroup(this.simsStudent.RegGroup);
                this.addressee = this.simsStudent.Addressee;

                foreach (PersonAddress pa in this.simsStudent.AddressCollection)
                {
                    this.addresses.Add(new Address(pa));
                }


                // The photo has to be taken here, before the summary is cleared below, because
                // GetPhoto reads simsStudentSummary.
                if (getPhoto)
                {
                    hasPhoto = GetPhoto();
                }

                // Dropping both SIMS objects and forcing a collection lets the loaded student data
                // be freed. From here on the record holds only copied values.
                this.simsStudentSummary = null;
                this.simsStudent = null;
                GC.Collect();

            }
            catch
            {
                return false;
            }
            return true;
        
        }

        #endregion

        #region GetPhoto
        /// <summary>
        /// Reads the summary's photo, disposes it afterwards, and returns true only when the photo
        /// has a positive width and height. In that case it is saved as a JPEG in the photos
        /// folder, named by the pupil id, so id 305 gives 305.jpg. A null photo throws on the size
        /// check; when called from Populate, that exception is caught and Populate returns false.
        /// </summary>
        public bool GetPhoto()
        {
            bool success = false;

            using (Image simsimage = this.simsStudentSummary.Photo)
            {
                if (simsimage.Height > 0 && simsimage.Width > 0)
                {
                    success = true;
                    using (Bitmap image = new Bitmap(simsimage))
                    {
                        image.Save(Pupils.Get().PhotosPath + id.ToString() + ".jpg",System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                }
            }
            return success;
        }
        #endregion

        #region GetResults

        /// <summary>
        /// Each aspect string is parsed as an aspect id, and text that is not a number, or "0", is
        /// skipped, so aspects "12" and "x" query aspect 12 only. For each id, this pupil's SIMS
        /// result history is loaded, and only results dated strictly after the academic year start
        /// are kept. Any exception stops the loop, writes its message to the console and returns
        /// the results gathered so far.
        /// </summary>
        public List<Result> GetResults(List<string> aspects)
        {
            List<Result> results = new List<Result>();
            try
            {
                int aspectId = 0;

                foreach (string aspect in aspects)
                {
                    aspectId = 0;
                    Int32.TryParse(aspect, out aspectId);
                    if (aspectId != 0)
                    {
                        //ASMResultHistory
                        SIMS.Processes.ASMResultHistory resultHistory = new SIMS.Processes.ASMResultHistory();
                        resultHistory.GetResultHistory(this.ID, aspectId);

                        foreach (SIMS.Entities.ASMMarksheetResult r in resultHistory.ResultsAttribute.Value)
                        {
                            Result result = new Result(r);
                            if(result.ResultDate > School.Get().AcademicYearStart())
                                results.Add(result);
                        }

                    }
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
            return results;
        }
        #endregion
    }
}
