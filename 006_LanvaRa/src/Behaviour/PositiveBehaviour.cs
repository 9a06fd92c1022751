/*
 * Turns one SIMS positive behaviour event, as linked to one pupil, into read-only fields and
 * renders them as twelve XML fragments wrapped in posbeh tags. It follows the negative behaviour
 * wrapper: the same reference scheme, the same rule of copying optional values only when present,
 * and the same escaping. It differs in reading the event entity directly and in writing its own
 * tag names and field order.
 */
using System;
using System.Security;
using SIMS.Entities;
/// <summary>
/// A Wrapper class to nest the ASM PositiveBehaviour objexts and allow easy implementation of xml
/// </summary>
namespace LanvaRa.Behaviour
{
    public class PositiveBehaviour
    {
        #region Variables
        private int id;
        private int pupilID;
        /// <summary>
        /// Filled only when RecordedByAttribute is set, otherwise 0. It is read through StaffID but
        /// is not part of GetXml.
        /// </summary>
        private int staffID;
        private string reference = string.Empty;
        private string pupilReference = String.Empty;
        private string type = string.Empty;
        private string activity = string.Empty;
        private string action = string.Empty;
        private string description = string.Empty;
        private string points = string.Empty;
        private string location = string.Empty;
        private string outcome = string.Empty;
        private string status = string.Empty;
        private DateTime datestamp = DateTime.MinValue;
        #endregion

        #region Lets
        public int ID
        {
            get { return id; }
        }
        public int PupilID
        {
            get { return pupilID; }
        }
        public int StaffID
        {
            get { return staffID; }
        }
        public string Reference
        {
            get { return this.reference; }
        }
        public string PupilReference
        {
            get { return this.pupilReference; }
        }
        public string Type
        {
            get { return this.type; }
        }
        public string Activity
        {
            get { return this.activity; }
        }
        public string Action
        {
            get { return this.action; }
        }
        public string Description
        {
            get { return this.description; }
        }
        public string Points
        {
            get { return this.points; }
        }
        public string Location
        {
            get { return this.location; }
        }
        
        public string Outcome
        {
            get { return this.outcome; }
        }
        public string Status
        {
            get { return this.status; }
        }
        public DateTime DateStamp
        {
            get { return this.datestamp; }
        }
        #endregion

        #region default constructor
        public PositiveBehaviour() {}
        #endregion

        #region ASM Behaviour Code to Generic Behaviour Code
        /// <summary>
        /// Optional SIMS values are copied only when non-null, leaving the empty default otherwise.
        /// Type and activity are taken with ToString, and location, status and outcome with
        /// Description. The reference joins the school prefix, the event id, '#' and the pupil id,
        /// so event 15 for pupil 3 ends in 15#3.
        /// </summary>
        public PositiveBehaviour(SIMS.Entities.PositiveBehaviour positiveBehaviour, BehaviourStudentLink studentLink)
        {
            this.id = positiveBehaviour.ID;
            this.pupilID = studentLink.StudentSummary.ID;
            this.reference = WelsaNo.School.Get().SchoolReference() + this.id.ToString() + "#" + this.pupilID.ToString(); 
            this.pupilReference = WelsaNo.School.Get().SchoolReference() + this.pupilID.ToString();

            if (positiveBehaviour.BehaviourType != null)
            {
                this.type = positiveBehaviour.BehaviourType.ToString();
            }
            
            if (positiveBehaviour.ActivityType != null)
            {
                this.activity = positiveBehaviour.ActivityType.ToString();
            }

            if (positiveBehaviour.Comments != null)
            {
                this.description = positiveBehaviour.Comments;
            }

            if (positiveBehaviour.LocationSubject != null)
            {
                this.location = positiveBehaviour.LocationSubject.Description;
            }
            
            if (positiveBehaviour.Status != null)
            {
                this.status = positiveBehaviour.Status.Description;
            }
            
            // Outcome and points come from the pupil link rather than the event, so pupils sharing
            // one event can differ in both.
            if (studentLink.Outcome != null)
            {
                this.outcome = studentLink.Outcome.Description;
            }

            if (positiveBehaviour.RecordedByAttribute != null)
            {
                this.staffID = positiveBehaviour.RecordedByAttribute.ID;
            }

            this.points = studentLink.EventPoints.ToString();
            // EventDate is copied as it is and becomes lpb_incident_date in GetXml.
            this.datestamp = positiveBehaviour.EventDate;
           

        }
        #endregion
        #region GetXmlElements
        /// <summary>
        /// Use to convert a behaviour into an XML element that can easily be added to an XML doc.
        /// </summary>
        /// <returns></returns>
        public string[] GetXml()
        {
            // Index 0 opens and index 11 closes the record, with a newline after the closing tag.
            // The text fields between them are escaped with SecurityElement.Escape, while the
            // reference, points and date are written as they are.
            string[] xmlelements = new string[12];
            xmlelements[0] = "<posbeh>";
            xmlelements[1] = "<lpb_id>" + this.reference + "</lpb_id>";
            xmlelements[2] = "<lpb_type>" + SecurityElement.Escape(this.type) + "</lpb_type>";
            xmlelements[3] = "<lpb_activity>" + SecurityElement.Escape(this.activity) + "</lpb_activity>";
            xmlelements[4] = "<lpb_action>" + SecurityElement.Escape(this.action) + "</lpb_action>";
            xmlelements[5] = "<lpb_description>" + SecurityElement.Escape(this.description) + "</lpb_description>";
            xmlelements[6] = "<lpb_points>" + this.points + "</lpb_points>";
            // ToShortDateString follows the current culture, so the order of day and month depends
            // on the machine. A record from the default constructor writes DateTime.MinValue here.
            xmlelements[7] = "<lpb_incident_date>" + this.datestamp.ToShortDateString() + "</lpb_incident_date>";
            xmlelements[8] = "<lpb_location>" + SecurityElement.Escape(this.location) + "</lpb_location>";
            xmlelements[9] = "<lpb_outcome>" + SecurityElement.Escape(this.outcome) + "</lpb_outcome>";
            xmlelements[10] = "<lpb_status>" + SecurityElement.Escape(this.status) + "</lpb_status>";
            xmlelements[11] = "</posbeh>" + Environment.NewLine;

            return xmlelements;
        }
        #endregion

    }
}
