/*
 * Holds lesson and registration attendance marks taken from SIMS and renders each as a small XML
 * fragment. Each constructor copies the SIMS mark, builds references by prefixing IDs with the
 * school reference, and reduces the mark text to a single character. GetXml returns the fragment
 * as an array with one element per line. The last element ends in a newline, so consecutive
 * records can be joined directly.
 */
using System;
using System.Security;
using SIMS.Entities;

namespace LanvaRa.Attendance
{
    /*++++++++++++++++++++++++++++++*/
    /*              LESSON ATTENDANCE CLASS        */
    /*++++++++++++++++++++++++++++++*/
    public class AttendanceLesson
    {
        private int pupilID;
        public int PupilId
        {
            get { return this.pupilID; }
        }
        private char mark;
        public char Mark
        {
            get { return this.mark; }
        }
        private string idReference = string.Empty;
        public string IdReference
        {
            get { return this.idReference; }
        }
        private string periodInstanceRef = string.Empty;
        public string PeriodInstanceReference
        {
            get { return this.periodInstanceRef; }
        }
        private string periodRef = string.Empty;
        public string PeriodReference
        {
            get { return this.periodRef; }
        }
        private string pupilReference = string.Empty;
        public string PupilReference
        {
            get { return this.pupilReference; }
        }
        private string className = string.Empty;
        public string ClassName
        {
            get { return this.className; }
        }
        private string teacherName = string.Empty;
        public string TeacherName
        {
            get { return this.teacherName; }
        }
        /// <summary>
        /// StartDate and EndDate default to the construction time rather than MinValue when the
        /// parameterless constructor is used.
        /// </summary>
        private DateTime startDate = DateTime.Now;
        public DateTime StartDate
        {
            get { return this.startDate; }
        }
        private DateTime endDate = DateTime.Now;
        public DateTime EndDate
        {
            get { return this.endDate; }
        }

        public AttendanceLesson()
        {
        }

        /// <summary>
        /// Every reference built here starts with WelsaNo.School.Get().SchoolReference(). An empty
        /// mark string becomes '-', and longer mark text keeps only its first character.
        /// </summary>
        public AttendanceLesson(StudentLessonMark mark)
        {
            this.pupilID = mark.PersonID;
            // For example, school reference "ABC" and PersonID 17 give "ABC17".
            this.pupilReference = WelsaNo.School.Get().SchoolReference() + this.pupilID.ToString();
            
            /* period instance ref */
            this.periodInstanceRef = WelsaNo.School.Get().SchoolReference() + mark.EventInstanceID.ToString();

            /* attendance idRef must be <school ref><pupilId><period instance ID> */
            this.idReference = WelsaNo.School.Get().SchoolReference() + this.pupilID.ToString() + mark.EventInstanceID.ToString();
            
            /* mark */
            if (mark.Mark.Length > 0)
                this.mark = mark.Mark[0];
            else
                this.mark = '-';
            
            /* group */
            this.className = mark.BaseGroupName;
            
            /* teacher */
            this.teacherName = mark.TeacherName;

            /* period ref */
            this.periodRef = WelsaNo.School.Get().SchoolReference() + mark.ClassPeriodID.ToString();

            /* date */
            this.startDate = mark.EventStart;
            this.endDate = mark.EventEnd;

        }

        /// <summary>
        /// Only the group name is escaped. The period reference is written as it stands, and the
        /// dates use the current culture's default DateTime format, so the output text varies with
        /// machine settings.
        /// </summary>
        public string[] GetXml()
        {
            string[] xml = new string[7];

            xml[0] = "<attles>";
            // The cast writes the mark's character code rather than the character itself. For
            // example, '/' is written as 47 and '-' as 45.
            xml[1] = "<lla_mark>" + (int)this.mark + "</lla_mark>";
            // SecurityElement.Escape replaces &, <, >, quote and apostrophe with entities, so the
            // group name stays inside its element.
            xml[2] = "<lla_group_name>" + SecurityElement.Escape(this.className) + "</lla_group_name>";
            xml[3] = "<lla_start_date>" + this.startDate.ToString() + "</lla_start_date>";
            xml[4] = "<lla_end_date>" + this.endDate.ToString() + "</lla_end_date>";
            xml[5] = "<lla_period_id>" + this.periodRef + "</lla_period_id>";
            xml[6] = "</attles>" + Environment.NewLine;

            return xml;
        }
    }
}



/*++++++++++++++++++++++++++++++*/
/*              REGISTRATION ATTENDANCE CLASS        */
/*++++++++++++++++++++++++++++++*/
namespace LanvaRa.Attendance
{
    /// <summary>
    /// Registration counterpart of AttendanceLesson, for one AM or PM session. Built with the
    /// parameterless constructor, it keeps ID 0, empty strings and DateTime.MinValue.
    /// </summary>
    public class AttendanceReg
    {
        private int id;
        public int ID
        {
            get { return this.id; }
        }
        private int pupilID;
        public int PupilID
        {
            get { return this.pupilID; }
        }
        private string pupilReference = string.Empty;
        public string PupilReference
        {
            get { return this.pupilReference; }
        }
        private string idReference = string.Empty;
        public string IDReference
        {
            get { return this.idReference; }
        }
        private string ampm = string.Empty;
        public string AMPM
        {
            get { return this.ampm; }
        }
        private char mark;
        public char Mark
        {
            get { return this.mark; }
        }
        private DateTime regDate = DateTime.MinValue;
        public DateTime RegDate
        {
            get { return this.regDate; }
        }

        public AttendanceReg()
        {
        }

        public AttendanceReg(EditSessionMark mark)
        {
            this.pupilID = mark.PersonID;
            this.pupilReference = WelsaNo.School.Get().SchoolReference() + this.pupilID.ToString();


            this.id = mark.IDAttribute.Value;
            // Unlike the lesson idReference, the record ID comes before the pupil ID. For example,
            // school "ABC", ID 5 and pupil 17 give "ABC517".
            this.idReference = WelsaNo.School.Get().SchoolReference() + this.id.ToString() + this.pupilID.ToString();
            this.ampm = mark.AMPM;

            // Empty mark text becomes '-'; otherwise only the first character is kept.
            if (mark.Mark.Length > 0)
                this.mark = mark.Mark[0];
            else
                this.mark = '-';

            this.regDate = mark.SessionDate;
        }

        public string[] GetXml()
        {
            string[] xml = new string[6];

            xml[0] = "<attreg>";
            xml[1] = "<lra_reg_date>" + this.regDate.ToString() + "</lra_reg_date>";
            // The mark is written as its character code, like lla_mark. The AM/PM text on the next
            // line is written unescaped.
            xml[2] = "<lra_mark>" + (int)this.mark + "</lra_mark>";
            xml[3] = "<lra_am_pm>" + this.ampm + "</lra_am_pm>";
            xml[4] = "<lra_id>" + this.idReference + "</lra_id>";
            xml[5] = "</attreg>" + Environment.NewLine;

            return xml;
        }
    }
}
