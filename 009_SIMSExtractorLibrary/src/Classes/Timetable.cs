/*
 * Holds a timetable's id, name and date range for reporting, read only through getters. The array
 * constructor fills the fields by position, while the parameterless one leaves the defaults in
 * place.
 */
using System;
using System.Data.OleDb;
using SIMSExtractorLibrary.SIMSExceptions;

namespace SIMSExtractorLibrary.Classes
{
    /// <summary>
    /// Timetable object holding basic information about timetables for reporting
    /// </summary>
    public class Timetable
    {
        private int id;

        // Various defaults intialised in case part of the timetable not included.
        private string name = string.Empty;
        /// <summary>
        /// With no dates supplied, MinValue through MaxValue makes the range open at both ends.
        /// </summary>
        private DateTime startDate = DateTime.MinValue;
        private DateTime endDate = DateTime.MaxValue;

        public int ID
        {
            get
            {
                return id;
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
        }

        public DateTime EndDate
        {
            get
            {
                return endDate;
            }
        }

        public Timetable()
        {
        }

        /// <summary>
        /// Expects at least four elements in the order id, name, start and end; a shorter array
        /// throws IndexOutOfRangeException.
        /// </summary>
        public Timetable(String[] timetable)
        {
            Int32.TryParse(timetable[0], out id);
            name = timetable[1];
            DateTime.TryParse(timetable[2], out startDate);
            // A failed TryParse writes DateTime.MinValue, replacing the MaxValue default, and an
            // unparsable id becomes 0.
            DateTime.TryParse(timetable[3], out endDate);
        }
    }
}//end namespace
