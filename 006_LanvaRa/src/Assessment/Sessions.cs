/*
 * Wraps SIMS assessment session summaries in a read-only Session type. The Sessions singleton
 * browses all sessions and converts each summary. Each Session builds its reference by prefixing
 * its numeric ID with the school reference, the same scheme used for pupils and periods in the
 * attendance types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SIMS.Processes;
using SIMS.Entities;

namespace LanvaRa.Assessment
{
    /// <summary>
    /// Read-only snapshot of one session. The parameterless constructor leaves ID 0, empty strings
    /// and DateTime.MinValue dates.
    /// </summary>
    public class Session
    {
        private int id;
        public int Id
        {
            get { return this.id; }
        }
        private string reference = String.Empty;
        public string Reference
        {
            get { return this.reference; }
        }
        private string name = String.Empty;
        public string Name
        {
            get { return this.name; }
        }
        private string description = String.Empty;
        public string Description
        {
            get { return this.description; }
        }
        private string status = String.Empty;
        public string Status
        {
            get { return this.status; }
        }
        private DateTime from = DateTime.MinValue;
        public DateTime From
        {
            get { return this.@from; }
        }
        private DateTime to = DateTime.MinValue;
        public DateTime To
        {
            get { return this.to; }
        }

        public Session()
        {
        }

        public Session(PRWSessionSummary summary)
        {
            this.id = summary.ID;
            // The reference is the school reference followed by the ID with no separator. For
            // example, school reference "ABC" and ID 42 give "ABC42".
            this.reference = WelsaNo.School.Get().SchoolReference() + this.id.ToString();
            this.name = summary.SessionName;
            this.description = summary.Description;
            this.status = summary.Status;
            this.from = summary.FromDate;
            this.to = summary.ToDate;
        }
    }
    public class Sessions
    {
        public static Sessions sessions;

        private Sessions()
        { 
            
        }

        public static Sessions Get()
        {
            if (Sessions.sessions == null)
                Sessions.sessions = new Sessions();

            return Sessions.sessions;
        }

        /// <summary>
        /// Each call runs a fresh browse, so the list reflects SIMS at call time and nothing is
        /// kept between calls.
        /// </summary>
        public List<Session> GetAll_Sessions()
        {
            List<Session> returnList = new List<Session>();
            StudentProfileDetail profileDetail = new StudentProfileDetail();


            SessionBrowse sessBrowse = new SessionBrowse();
            // These are the same Populate arguments that Reports.GetAllReports uses.
            sessBrowse.Populate("", "A");

            foreach (PRWSessionSummary summary in sessBrowse.SessionSummarys.Value)
            {
                returnList.Add(new Session(summary));
            }

            return returnList;
        }
    }
}
