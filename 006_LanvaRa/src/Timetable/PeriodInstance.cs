/*
 * Represents one timed occurrence of a timetable period, built either from an XML event node or
 * from a SIMS browse period. Equality looks only at the start and end times. The == operator, !=
 * and Equals therefore treat two instances as the same slot whatever their ids or descriptions.
 */
using System;
using System.Xml;

namespace LanvaRa.Timetable
{
    public class PeriodInstance
    {
        #region vars
        private int id;
        private string period_id = String.Empty;
        private string eventDescription = String.Empty;
        private DateTime startTime = DateTime.MinValue;
        private DateTime endTime = DateTime.MinValue;
        private Period period;
        #endregion

        #region Lets

        public string Reference
        {
            get { return WelsaNo.School.Get().SchoolReference() + id.ToString(); }
        }
        public DateTime StartTime
        {
            get { return this.startTime; }
        }
        public DateTime EndTime
        {
            get { return this.endTime; }
        }
        public int ID
        {
            get { return id; }
        }
        public string EventDescription
        {
            get { return this.eventDescription; }
            set { this.eventDescription = value;}
        }
        public string PeriodId
        {
            get { return period_id; }
        }
        public Period Period
        {
            get { return period; }
        }
       
        /// <summary>
        /// Two nulls are equal, and a null on only one side is unequal. This holds because Equals
        /// returns false for anything that is not a PeriodInstance, null included.
        /// </summary>
        public static bool operator ==(PeriodInstance p1, PeriodInstance p2)
        {
            if (ReferenceEquals(p1, null))
            {
                return ReferenceEquals(p2, null);
            }
            return p1.Equals(p2);
        }
        public static bool operator !=(PeriodInstance p1, PeriodInstance p2)
        {
            return !(p1 == p2);
        }
        public override bool Equals(object obj)
        {
            PeriodInstance pi = null;

            if (obj is PeriodInstance)
            {
                pi = (PeriodInstance)obj;
            }
            else
            {
                return false;
            }
            // Example: instances with ids 5 and 9 but the same start and end times are equal here.
            return (pi.StartTime == this.StartTime && pi.EndTime == this.EndTime);
        }
        #endregion

        #region default constructors
        public PeriodInstance() { }
        #endregion
        #region build from xml node
        /// <summary>
        /// Reads the EventInstanceID, EventId, EventStartDate and EventEndDate child elements. A
        /// missing element makes the indexer return null, which leads to a NullReferenceException.
        /// Non-numeric or unparsable text throws from Parse. The event description is left empty.
        /// </summary>
        public PeriodInstance(XmlNode node)
        {
            this.id = Int32.Parse(node["EventInstanceID"].InnerText);
            this.period_id = node["EventId"].InnerText;
            this.startTime = DateTime.Parse(node["EventStartDate"].InnerText);
            this.endTime = DateTime.Parse(node["EventEndDate"].InnerText);
        }
        #endregion

        #region build from ASM object
        /// <summary>
        /// The period event id is cast from the attribute's value to int, and the description and
        /// both times are copied. period_id stays empty.
        /// </summary>
        public PeriodInstance(SIMS.Entities.BrowsePeriod browsePeriod)
        {
            this.id = (int)browsePeriod.PeriodEventIDAttribute.Value;
            this.eventDescription = browsePeriod.EventDescription;
            this.startTime = browsePeriod.StartDateTime;
            this.endTime = browsePeriod.EndDateTime;
        }
        #endregion
    }
}
