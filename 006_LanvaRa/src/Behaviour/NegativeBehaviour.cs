/*
 * Turns one SIMS negative behaviour incident, as linked to one pupil, into a flat record of
 * strings, ids and a date, and then renders that record as twelve XML fragments. The SIMS-reading
 * constructor fills every field once. After that the values can only be read, through the
 * properties, and GetXml reads them to build its array. Because the reference joins the incident
 * id and the pupil id, one incident linked to several pupils yields one record per pupil, each
 * with a different lnb_id.
 */
using System;
using System.Security;
using SIMS.Entities;

/// <summary>
/// A wrapper class to nest the ASM Negative behaviour. This allows the easy implementation
/// of xml.
/// </summary>
namespace LanvaRa.Behaviour
{
    public class NegativeBehaviour
    {
        #region Variables

        private int id;
        private int pupilID;
        /// <summary>
        /// Set from the recorder only when RecordedByAttribute is present, otherwise it stays 0. It
        /// is exposed through StaffID but is not written by GetXml.
        /// </summary>
        private int staffID;
        private string reference =  String.Empty;
        private string pupilReference = String.Empty;
        /// <summary>
        /// Text fields start as empty strings, so a value SIMS leaves unset comes out as an empty
        /// element instead of a missing one.
        /// </summary>
        private string type = String.Empty;
        private string location = String.Empty;
        private string time = String.Empty;
        private string description = String.Empty;
        private string outcome = String.Empty;
        private string status = String.Empty;
        private string points = String.Empty;
        private string activity = String.Empty;
        /// <summary>
        /// MinValue remains for a record built by the default constructor, and GetXml would then
        /// write that minimum date as the incident date.
        /// </summary>
        private DateTime datestamp = DateTime.MinValue;
        #endregion

        #region Lets
        public int ID
        {
            get { return id; }
        }
        public int StaffID
        {
            get { return staffID; }
        }
        public int PupilID
        {
            get { return pupilID; }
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
        public string Location
        {
            get { return this.location; }
        }
        public string Time
        {
            get { return this.time; }
        }
        public string Description
        {
            get { return this.description; }
        }
        public string Outcome
        {
            get { return this.outcome; }
        }
        public string Status
        {
            get { return this.status; }
        }
        public string Points
        {
            get { return this.points; }
        }
        public string Activity
        {
            get { return this.activity; }
        }
        public DateTime DateStamp
        {
            get { return this.datestamp; }
        }
        #endregion

        #region default constructor
        public NegativeBehaviour() {}
        #endregion

        #region ASM Behaviour Code to Generic Behaviour Code
        /// <summary>
        /// Each optional SIMS value is copied only when present, so a missing one keeps its empty
        /// default. Type, location, time and status are taken with ToString, while outcome and
        /// activity use Description. Example: with the school prefix shown as P, incident 42 and
        /// pupil 7, the reference is P42#7 and the pupil reference is P7.
        /// </summary>
        public NegativeBehaviour(SIMS.Processes.BehaviourIncidentDetail negativeBehaviour, BehaviourStudentLink studentLink)
        {
            this.id = negativeBehaviour.NegativeBehaviour.ID;
            this.pupilID = studentLink.StudentSummary.ID;
            // The '#' keeps the two ids apart. Without it, incident 4 with pupil 27 and incident
            // 42 with pupil 7 would both end in 427; with it they end in 4#27 and 42#7.
            this.reference = WelsaNo.School.Get().SchoolReference() + this.id.ToString() + "#" + this.pupilID.ToString(); 
            this.pupilReference = WelsaNo.School.Get().SchoolReference() + this.pupilID.ToString();
            if (negativeBehaviour.NegativeBehaviour.BehaviourTypeAttribute.Value != null)
            {
                this.type = negativeBehaviour.NegativeBehaviour.BehaviourTypeAttribute.Value.ToString();
            }
            if (negativeBehaviour.NegativeBehaviour.LocationSubjectAttribute.Value != null)
            {
                this.location = negativeBehaviour.NegativeBehaviour.LocationSubjectAttribute.Value.ToString();
            }
            if (negativeBehaviour.NegativeBehaviour.EventTime != null)
            {
                this.time = negativeBehaviour.NegativeBehaviour.EventTime.ToString();
            }
            if (negativeBehaviour.NegativeBehaviour.Comments != null)
            {
                this.description = negativeBehaviour.NegativeBehaviour.Comments;
            }
            if (studentLink.OutcomeAttribute.Value != null)
            {
                this.outcome = studentLink.OutcomeAttribute.Value.Description;
            }
            if (negativeBehaviour.NegativeBehaviour.Status != null)
            {
                this.status = negativeBehaviour.NegativeBehaviour.Status.ToString();
            }

            // EventPoints comes from the pupil link, not the incident, so each pupil in one
            // incident can carry different points. It is copied without a check.
            this.points = studentLink.EventPoints.ToString();
            if (negativeBehaviour.NegativeBehaviour.ActivityTypeAttribute.Value != null)
            {
                this.activity = negativeBehaviour.NegativeBehaviour.ActivityTypeAttribute.Value.Description;
            }
            if (negativeBehaviour.NegativeBehaviour.RecordedByAttribute != null)
            {
                this.staffID = negativeBehaviour.NegativeBehaviour.RecordedByAttribute.ID;
            }
            // EventDate is copied without a null check and is what GetXml writes as
            // lnb_incident_date.
            this.datestamp = negativeBehaviour.NegativeBehaviour.EventDate;
        }
        #endregion
        #region GetXmlElements
        /// <summary>
        /// This method gets the negative behaviour in the form of an xml array ready to be added to an XML doc.
        /// </summary>
        /// <returns></returns>
        public string[] GetXml()
        {
            // Text fields are escaped for XML. Index 0 opens and index 11 closes, and the closing
            // tag ends with a newline.
            string[] xmlelements = new string[12];
            xmlelements[0] = "<negbeh>";
            // The reference and, further down, the points are written without escaping. The
            // reference is built from SchoolReference(), digits and '#', and the points from a
            // number's ToString.
            xmlelements[1] = "<lnb_id>" + this.reference + "</lnb_id>";
            xmlelements[2] = "<lnb_type>" + SecurityElement.Escape(this.type) + "</lnb_type>";
            xmlelements[3] = "<lnb_location>" + SecurityElement.Escape(this.location) + "</lnb_location>";
            xmlelements[4] = "<lnb_time>" + SecurityElement.Escape(this.time) + "</lnb_time>";
            xmlelements[5] = "<lnb_description>" + SecurityElement.Escape(this.description) + "</lnb_description>";
            xmlelements[6] = "<lnb_outcome>" + SecurityElement.Escape(this.outcome) + "</lnb_outcome>";
            xmlelements[7] = "<lnb_status>" + SecurityElement.Escape(this.status)  + "</lnb_status>";
            xmlelements[8] = "<lnb_points>" + this.points + "</lnb_points>";
            // ToShortDateString follows the current culture, so the order of day and month in this
            // element depends on the machine that runs it.
            xmlelements[9] = "<lnb_incident_date>" + this.datestamp.ToShortDateString()  + "</lnb_incident_date>";
            xmlelements[10] = "<lnb_activity>" + SecurityElement.Escape(this.activity) + "</lnb_activity>";
            // The newline after the closing tag puts the next record on a new line when these
            // fragments are joined in order.
            xmlelements[11] = "</negbeh>" + Environment.NewLine;

            return xmlelements;
        }
        #endregion
    }

}
