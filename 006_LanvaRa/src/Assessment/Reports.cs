/*
 * Prints assessment sessions to the console through a lazily created single instance.
 * GetAllReports browses sessions with the same arguments as Sessions.GetAll_Sessions, writes each
 * ID and name, and returns false in every case.
 */
using System;
using SIMS.Processes;
using SIMS.Entities;

namespace LanvaRa.Assessment
{
    public class Reports
    {
        private static Reports reports;

        private Reports()
        { 
            
        }

        public static Reports Get()
        {
            if (Reports.reports == null)
                Reports.reports = new Reports();

            return Reports.reports;
        }

        public bool GetAllReports()
        {
            SessionBrowse sessionBrowser = new SessionBrowse();
            sessionBrowser.Populate("", "A");

            foreach (PRWSessionSummary summary in sessionBrowser.SessionSummarys.Value)
            {
                Console.WriteLine("Session Id: " + summary.ID.ToString() + " Session Name: " + summary.SessionName);
            }

            return false;
        }
    }
}
