/*
 * Keeps the current school's name, school code and LEACode in one shared instance that callers
 * fill in through setters. From these it derives a path-like reference and the bounds of an
 * academic year running from September to August.
 */
using System;

namespace WelsaNo
{
    /// <summary>
    /// Provides references to the school for registry, error logging, file saving etc.
    /// </summary>
    public class School
    {
        private static School school;

        private string schoolName = string.Empty;
        private string schoolCode = string.Empty;
        private string leaCode = string.Empty;

        private School()
        {
        }

        public static School Get()
        {
            if( school == null )
                school = new School();
            return school;
        }

        public string SchoolName
        {
            get { return schoolName; }
            set { schoolName = value; }
        }

        public string SchoolCode
        {
            get { return schoolCode; }
            set { schoolCode = value; }
        }

        public string LEACode
        {
            get { return leaCode; }
            set { leaCode = value; }
        }
        
        /// <summary>
        /// Needs both codes: LEACode "123" and SchoolCode "4567" give "123/4567/". If either code
        /// is empty, the result is empty.
        /// </summary>
        public string SchoolReference()
        {
            string schoolReference = string.Empty;

            if( leaCode.Length > 0 && schoolCode.Length > 0 )
                schoolReference = leaCode + "/" + schoolCode + "/";
            else
                schoolReference = string.Empty;

            return schoolReference;
        }

        /// <summary>
        /// Months before September belong to the year that began the previous September. In month 3
        /// of year Y the start is 1 September of Y-1 at midnight; in month 10 it is 1 September of
        /// Y.
        /// </summary>
        public DateTime AcademicYearStart()
        {
            DateTime startDate = DateTime.Now;

            if( DateTime.Now.Month < 9 )
                startDate = new DateTime( DateTime.Now.Year - 1, 9, 1, 0, 0, 0 );
            else
                startDate = new DateTime( DateTime.Now.Year, 9, 1, 0, 0, 0 );

            return startDate;
        }

        /// <summary>
        /// Uses the same month rule to end on 31 August at 23:59:59, so the finish is always the
        /// start plus one year, minus one second.
        /// </summary>
        public DateTime AcademicYearFinish()
        {
            DateTime finishDate = DateTime.Now;

            if( DateTime.Now.Month < 9 )
                finishDate = new DateTime( DateTime.Now.Year, 8, 31, 23, 59, 59 );
            else
                finishDate = new DateTime( DateTime.Now.Year + 1, 8, 31, 23, 59, 59 );

            return finishDate;
        }
    }
}
