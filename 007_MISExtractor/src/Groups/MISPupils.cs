/*
 * Builds the pupils table schema and makes subclasses implement RunLiveUpdater to fill it. The
 * schema holds a Ref key, names, dates, registration group, year, identifiers, and language and
 * travel columns. Whether a Profile column exists depends on a setting read once in the
 * constructor, so the table has twenty or twenty-one columns.
 */
using System;
namespace MISExtractor.Groups
{
    public abstract class MISPupils : Group
    {
        protected const string PUPIL_REFERENCE = "Ref";
        protected const string FORENAME = "Forename";
        protected const string MIDDLENAME = "Forename2";
        protected const string CHOSEN_FORENAME = "ChosenName";
        protected const string CHOSEN_SURNAME = "ChosenSurname";
        protected const string SURNAME = "Surname";
        protected const string DATE_OF_BIRTH = "DOB";
        protected const string GENDER = "Gender";
        protected const string REGISTRATION_GROUP = "Reg";
        protected const string REGISTRATION_GROUP_REF = "RegID";
        protected const string YEAR = "Year";
        protected const string DATE_OF_ADMISSION = "DOA";
        protected const string UNIQUE_PUPIL_NUMBER = "UPN";
        protected const string ADMISSION_NUMBER = "ADDNO";
        protected const string REG_STATUS = "RegStatus";
        protected const string GIFTED_TALENTED = "GiftedTalented";
        protected const string HOME_LANGUAGE = "HomeLanguage";
        protected const string FIRST_LANGUAGE = "FirstLanguage";
        protected const string EAL = "EAL";
        protected const string MODE_TRAVEL = "ModeTravel";
        protected const string PROFILE = "Profile";
        /// <summary>
        /// Backing store for the public ID property, which reads and writes it with no checks; it
        /// starts at 0.
        /// </summary>
        private int id;
        public abstract void RunLiveUpdater();

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Unlike the column names, this is a protected instance field rather than a const, so
        /// subclasses can assign it. It starts empty, and the constructor adds no column for it.
        /// </summary>
        protected string MAIN_IMAGE = "";

        public MISPupils()
            : base("DtPupils", "Pupils")
        {
            groupTable.Columns.Add(PUPIL_REFERENCE);
            groupTable.Columns.Add(FORENAME);
            groupTable.Columns.Add(MIDDLENAME);
            groupTable.Columns.Add(CHOSEN_FORENAME);
            groupTable.Columns.Add(CHOSEN_SURNAME);
            groupTable.Columns.Add(SURNAME);
            groupTable.Columns.Add(DATE_OF_BIRTH);
            groupTable.Columns.Add(GENDER);
            groupTable.Columns.Add(REGISTRATION_GROUP);
            groupTable.Columns.Add(REGISTRATION_GROUP_REF);
            groupTable.Columns.Add(YEAR);
            groupTable.Columns.Add(DATE_OF_ADMISSION);
            groupTable.Columns.Add(UNIQUE_PUPIL_NUMBER);
            groupTable.Columns.Add(ADMISSION_NUMBER);
            groupTable.Columns.Add(REG_STATUS);
            groupTable.Columns.Add(GIFTED_TALENTED);
            groupTable.Columns.Add(HOME_LANGUAGE);
            groupTable.Columns.Add(FIRST_LANGUAGE);
            groupTable.Columns.Add(EAL);
            groupTable.Columns.Add(MODE_TRAVEL);
            // Profile is added only when Global.Get().StudentProfile is neither null nor empty at
            // construction. Code that writes a Profile value must check that the column exists,
            // and changing the setting later leaves an already built table as it is.
            if (!String.IsNullOrEmpty(Global.Get().StudentProfile))
	            {
                groupTable.Columns.Add(PROFILE);
            }
        }

    }
}
