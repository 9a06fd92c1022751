/*
 * Reads the result-set report and writes each row's school-prefixed id, name and module as XML.
 * RunTest and RunDebug check the report against the expected column count with RunReportTest, then
 * return or print its row count.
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
using WelsaNo;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSResultSets : MISResultSets
    {
        /// <summary>
        /// Report columns: 0 id, 1 name, 2 module.
        /// </summary>
        int columnsCount = 3;
        SIMSPermissions simsPermissions;

        public override void RunLive()
        {
            base.WriteConsoleStart();

            // ############ START ################

            //Populate the groupTable from a report
            List<String[]> reportData = Global.Get().PopulateFromReport(groupTable.TableName);

            DataRow row;

            // The fetch above is outside any try, so a failure there escapes RunLive before the
            // end marker is written.
            foreach (String[] value in reportData)
            {
                try
                {
                    row = groupTable.NewRow();

                    row["Id"] = WelsaNo.School.Get().SchoolReference() + value[0];
                    row["Name"] = value[1];
                    row["Module"] = value[2];

                    // Write the row to the XML file
                    base.WriteRowToXML(row);
                }
                catch (Exception ex)
                {
                    // Each row has its own catch, so a bad row is logged and the rows after it are
                    // still written.
                    base.WriteToLog(ex);
                }
            }
            // ############ END ################
            base.WriteConsoleEnd();
        }

        public override int RunTest()
        {
            int output = 0;

            List<String[]> reportData = Global.Get().PopulateFromReport(groupTable.TableName);

            Global.Get().RunReportTest(columnsCount, reportData, simsPermissions);

            output = reportData.Count;

            return output;
        }

        protected override void RunDebug(bool full)
        {
            base.WriteToDebug("Extracting Resultsets: Report");

            // ################### debug start #######################
            List<String[]> reportData = new List<String[]>();
            // reportData starts empty, so if the fetch fails the total printed below is 0.
            try
            {
                reportData = Global.Get().PopulateFromReport(groupTable.TableName);
                Global.Get().RunReportTest(columnsCount, reportData, simsPermissions);
            }
            catch (Exception ex)
            {
                base.WriteToDebug("ERROR::" + ex.Message);
            }
            // ################### debug end #######################
            base.WriteToDebug("Total: " + reportData.Count);
        }

        protected override void PreRequirements(String[] args) { }

        protected override void PostRequirements(String[] args) { }
    }
}
