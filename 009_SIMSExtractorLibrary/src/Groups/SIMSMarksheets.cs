/*
 * Reads the marksheet report, writes one XML row per marksheet with school-prefixed ids, and
 * collects each raw template id into the shared TemplateIds list. RunTest and RunDebug fetch the
 * same report, check it with RunReportTest against the expected column count, and report how many
 * rows it has.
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
    public class SIMSMarksheets : MISMarksheets
    {
        /// <summary>
        /// Report columns: 0 id, 1 group id, 2 template id, 3 name.
        /// </summary>
        int columnsCount = 4;
        SIMSPermissions simsPermissions;

        public override void RunLive()
        {
            base.WriteConsoleStart();

            // ############ START ################
            try
            {
                //Populate the groupTable from a report
                List<String[]> reportData = Global.Get().PopulateFromReport(groupTable.TableName);

                DataRow row;

                foreach (String[] value in reportData)
                {
                    row = groupTable.NewRow();

                    // The raw template id is added before the row is built, so a row that fails
                    // afterwards still leaves its id in TemplateIds. Duplicates are not filtered
                    // here.
                    Global.Get().TemplateIds.Add(value[2]);

                    // Ids get the school reference in front, so reference R and marksheet 8 give
                    // R8; the group and template ids follow the same rule.
                    row["Id"] = WelsaNo.School.Get().SchoolReference() + value[0];
                    row["Group_Id"] = WelsaNo.School.Get().SchoolReference() + value[1];
                    row["Template_id"] = WelsaNo.School.Get().SchoolReference() + value[2];
                    row["Name"] = value[3];

                    // Write the row to the XML file
                    base.WriteRowToXML(row);
                }
            }
            catch (Exception ex)
            {
                // Fetch and loop share one try, so a single failure logs and ends all remaining
                // marksheets.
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
            base.WriteToDebug("Extracting Marksheets: Report");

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
