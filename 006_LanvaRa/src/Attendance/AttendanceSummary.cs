/*
 * Collects one pupil's attendance totals per mark category from a SIMS AttendanceSummarys
 * collection. The pupil constructor fixes the ID and the school-prefixed reference. Populate then
 * matches each SIMS entry's description, ignoring case, against seven known category names and
 * copies its mark count.
 */
using System;
using SIMS.Entities;

namespace LanvaRa.Attendance
{
    public class AttendanceSummary
    {
        private int pupilId;
        public int PupilId
        {
            get { return this.pupilId; }
        }
        private string pupilRef = "";
        public string PupilRef
        {
            get { return this.pupilRef; }
        }
        private int present;
        public int Present
        {
            get { return this.present; }
        }
        private int authorised_absences;
        public int AuthorisedAbsences
        {
            get { return this.authorised_absences; }
        }
        private int unauthorised_absences;
        public int UnAuthorisedAbsences
        {
            get { return this.unauthorised_absences; }
        }
        private int unexplained_absences;
        public int UnExplainedAbsences
        {
            get { return this.unexplained_absences; }
        }
        private int late_before;
        public int LateBefore
        {
            get { return this.late_before; }
        }
        private int late_after;
        public int LateAfter
        {
            get { return this.late_after; }
        }
        private int approved_educational_activity;
        public int ApprovedEducationActivity
        {
            get { return this.approved_educational_activity; }
        }

        public AttendanceSummary()
        {         
        }

        /// <summary>
        /// All counts stay 0 until Populate runs.
        /// </summary>
        public AttendanceSummary(int pupilId)
        {
            this.pupilId = pupilId;
            this.pupilRef = WelsaNo.School.Get().SchoolReference() + this.pupilId.ToString();
        }

        /// <summary>
        /// Categories absent from the collection keep their current value. That is 0 on a fresh
        /// object, or the value from an earlier Populate call if it is run again.
        /// </summary>
        public void Populate(AttendanceSummarys summarys)
        {
            foreach (SIMS.Entities.AttendanceSummary summary in summarys.Value)
            {
                // Lower-casing makes the match case-insensitive, so "Authorised Absence" matches.
                // Any other wording or extra spaces match no case, and that entry is ignored.
                switch (summary.Description.ToLower())
                {
                    // If a description appears more than once, the later entry's count overwrites
                    // the earlier one rather than being added to it.
                    case "present":
                        this.present = summary.MarkCount;
                        break;
                    case "authorised absence":
                        this.authorised_absences = summary.MarkCount;
                        break;
                    case "unauthorised absence":
                        this.unauthorised_absences = summary.MarkCount;
                        break;
                    case "unexplained absence":
                        this.unexplained_absences = summary.MarkCount;
                        break;
                    case "late before reg closed":
                        this.late_before = summary.MarkCount;
                        break;
                    case "late after reg closed":
                        this.late_after = summary.MarkCount;
                        break;
                    case "approved educational activity":
                        this.approved_educational_activity = summary.MarkCount;
                        break;
                }
            }
        }
    }
}
