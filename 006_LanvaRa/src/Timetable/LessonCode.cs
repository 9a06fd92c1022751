/*
 * Copies a SIMS lesson or session attendance code into an id, a one-character mark, a description
 * and the id of its statistical meaning. A reference is derived from the school prefix and the id.
 * The two SIMS-reading constructors map their source in the same way, and Lessons.GetLessonCodes
 * uses the session-code one.
 */
using System;

namespace LanvaRa.Timetable
{
    /// <summary>
    /// Wrapper class to wrap the SIMS lesson codes to ensure that the library can easily be referenced when 
    /// adding to an xml doc.
    /// </summary>
    public class LessonCode
    {
        #region vars

        private int id;
        private int positive;
        private char mark;
        #endregion

        #region Lets
        public int ID
        {
            get { return id; }
        }
        public string Reference
        {
            // Recomputed on each read, so code id 9 gives the school prefix followed by 9.
            get { return WelsaNo.School.Get().SchoolReference() + id.ToString(); }
        }
        
        public char Mark
        {
            get { return mark; }
            set { mark = value; }
        }
        private string description = String.Empty;
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        public int Positive
        {
            get { return positive; }
            set { positive = value; }
        }
        #endregion

        #region default constructor
        public LessonCode() { }
        #endregion

        #region SIMS Lesson Code to Generic Lesson Code
        public LessonCode(SIMS.Entities.LessonCode lessonCode)
        {
            id = lessonCode.ID;
            mark = lessonCode.ExternalCode;
            description = lessonCode.ExternalDescriptionAttribute.ToString();
            // Positive holds the statistical meaning's id, not a yes-or-no flag. The id SIMS
            // supplies is kept as it is.
            positive = lessonCode.StatisticalMeaning.ID;
        }
        #endregion
        public LessonCode(SIMS.Entities.SessionCode sessionCode)
        {
            id = sessionCode.ID;
            mark = sessionCode.ExternalCode;
            description = sessionCode.ExternalDescriptionAttribute.ToString();
            positive = sessionCode.StatisticalMeaning.ID;
        }
    }
}
