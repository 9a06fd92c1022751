/*
 * Reads the template-to-aspect link report, writes each pair as an XML row with school-prefixed
 * ids, and gathers the raw aspect ids into the shared TemplateAspectIds list. The aspect group's
 * RunLive writes any aspect in that list even without the key words, so this group must run before
 * it for those links to apply. RunTest and RunDebug check the report and report its row count.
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
    public class SIMSTALink : MISTALink
    {
        /// <summary>
        /// Report columns: 0 template id, 1 aspect id.
        /// </summary>
        int columnsCount = 2;
        SIMSPermissions simsPermissions;

        public override void RunLive()
        {
            base.WriteConsoleStart();

            // ############ START ################
            try
            {
                // Populate the groupTable from a report
                List<String[]> reportData = Global.Get().PopulateFromReport(groupTable.TableName);

                DataRow row;

                foreach (String[] value in reportData)
                {
                    row = groupTable.NewRow();

                    // The Contains check keeps duplicates out, so an aspect linked to three
                    // templates is added once, without the school prefix.
                    if (!Global.Get().TemplateAspectIds.Contains(value[1]))
                    {
                        Global.Get().TemplateAspectIds.Add(value[1]);
                    }

                    row["TemplateId"] = WelsaNo.School.Get().SchoolReference() + value[0];
                    row["AspectId"] = WelsaNo.School.Get().SchoolReference() + value[1];

                    // Write the row to the XML file
                    base.WriteRowToXML(row);
                }
            }
            catch (Exception ex)
            {
                // Fetch and loop share one try, so one failure logs and ends all remaining links.
                base.WriteToLog(ex);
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
            base.WriteToDebug("Extracting Templates: Report");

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

        protected override void PreRequirements(String[] args)
        {
        }

        protected override void PostRequirements(String[] args) { }
    }
}
