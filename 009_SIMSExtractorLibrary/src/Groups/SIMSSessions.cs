/*
 * Loads all sessions through the Sessions API singleton and writes each session's reference, name,
 * description, status and from/to values as an XML row. RunTest returns how many sessions the API
 * gives and RunDebug prints that number. No column check is run, since no report is involved.
 */
using System;
using System.Collections.Generic;
using MISExtractor;
using MISExtractor.Groups;
using System.Data.SqlClient;
using LanvaRa.Contacts;
using System.Data;
using LanvaRa;
using SIMSExtractorLibrary.SIMSExceptions;
using LanvaRa.Assessment;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSSessions : MISSession
    {
        public override void RunLive()
        {
            base.WriteConsoleStart();

            // ############ START ################

            //Populate the groupTable from a report
            List<Session> reportData = Sessions.Get().GetAll_Sessions();

            DataRow row;

            // The fetch is outside any try, but each session has its own catch, so one failing
            // session is logged and the rest are still written.
            foreach (Session value in reportData)
            {
                try
                {
                    row = groupTable.NewRow();

                    row["ID"] = value.Reference;
                    row["Name"] = value.Name;
                    row["Description"] = value.Description;
                    row["Status"] = value.Status;
                    // From and To are assigned as the session returns them, with no formatting
                    // here.
                    row["From"] = value.From;
                    row["To"] = value.To;

                    // Write the row to the XML file
                    base.WriteRowToXML(row);
                }
                catch (Exception ex)
                {
                    base.WriteToLog(ex);
                }
            }

            // ############ END ################
            base.WriteConsoleEnd();
        }

        public override int RunTest()
        {
            int output = 0;

            List<Session> reportData = Sessions.Get().GetAll_Sessions();

            output = reportData.Count;

            return output;
        }

        protected override void RunDebug(bool full)
        {
            base.WriteToDebug("Extracting Sessions: Business Objects");

            // ################### debug start #######################
            try
            {
                // A failed fetch prints only the error line and no total.
                base.WriteToDebug("Total: " + Sessions.Get().GetAll_Sessions().Count);
            }
            catch (Exception ex)
            {
                base.WriteToDebug("ERROR::" + ex.Message);
            }
            // ################### debug end #######################
        }

        protected override void PreRequirements(String[] args) { }

        protected override void PostRequirements(String[] args) { }
    }
}
