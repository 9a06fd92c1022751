/*
 * Describes one day event from a timetable report row, with an order, a separately supplied
 * reference, and dates that must be set afterwards.
 */
using System;

namespace SIMSExtractorLibrary.Classes
{
    public class DayEvent
    {
        private int order = 0;
        private string id = string.Empty;
        private string timetableID = string.Empty;
        private string reference = string.Empty;
        private string name = string.Empty;
        /// <summary>
        /// Both dates start at DateTime.MinValue and stay there unless a caller sets them; the row
        /// constructor never fills them.
        /// </summary>
        private DateTime startDate = DateTime.MinValue;
        private DateTime endDate = DateTime.MinValue;
        
        public int Order
        {
            get
            {
                return order;
            }
        }

        /// <summary>
        /// ID is also left empty by the row constructor and is only filled through this setter.
        /// </summary>
        public string ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public string TimetableID
        {
            get
            {
                return timetableID;
            }
        }

        public string Reference
        {
            get
            {
                return reference;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public DateTime StartDate
        {
            get
            {
                return startDate;
            }
            set
            {
                startDate = value;
            }
        }

        public DateTime EndDate
        {
            get
            {
                return endDate;
            }
            set
            {
                endDate = value;
            }
        }

        public DayEvent()
        { }

        /// <summary>
        /// Reads timetable id from values[0], name from values[1] and order from values[2], so the
        /// array needs at least three entries; an order such as "x" fails TryParse and becomes 0.
        /// </summary>
        public DayEvent(string[] values, string reference)
        {
            int.TryParse(values[2], out order);
            timetableID = values[0];
            name = values[1];
            this.reference = reference;
        }
    }
}
