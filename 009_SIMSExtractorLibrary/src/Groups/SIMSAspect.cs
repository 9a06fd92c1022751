/*
 * Reads the aspect report, writes an XML row for each aspect that qualifies, and adds its raw id
 * to the shared AspectsList, which the results group walks to fetch results per aspect. In RunLive
 * an aspect qualifies when its notes contain both key words, or when its raw id is in
 * TemplateAspectIds. The template-link group fills that list, so it has to run first for those
 * links to count. RunTest and RunDebug check the report shape and apply only the key-word test,
 * adding to the same AspectsList.
 */
using System;
using System.Collections.Generic;
using MISExtractor;
using MISExtractor.Groups;
using System.Data;
using SIMSExtractorLibrary.SIMSExceptions;
using WelsaNo;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSAspect : MISAspect
    {
        /// <summary>
        /// Expected column count, handed to RunReportTest together with simsPermissions.
        /// </summary>
        int columnsCount = 10;
        SIMSPermissions simsPermissions;

        public override void RunLive()
        {
            base.WriteConsoleStart();
            // ############ START ################
            //Populate the groupTable from a report
            List<String[]> reportData = Global.Get().PopulateFromReport(groupTable.TableName);

            DataRow row;

            // The report fetch sits outside any try, so a failure there leaves RunLive without
            // logging or writing the end marker.
            foreach (String[] value in reportData)
            {
                try
                {
                    row = groupTable.NewRow();
                    // Ids get the school reference in front: reference R and aspect 15 give R15.
                    row["ID"] = WelsaNo.School.Get().SchoolReference() + value[0];
                    row["AspectName"] = value[1];
                    row["Description"] = value[2];
                    // An empty gradeset column leaves GradesetId unset rather than writing the
                    // bare prefix.
                    if (value[3].Length > 0)
                    {
                        row["GradesetId"] = WelsaNo.School.Get().SchoolReference() + value[3];
                    }
                    row["ColumnName"] = value[4];
                    row["DataType"] = value[5];
                    row["Max"] = value[6];
                    row["Min"] = value[7];
                    // Column 9 holds the notes, so the report must return at least ten columns.
                    string notes = value[9].ToLower();
                    // && binds tighter than ||, so this reads (export and the second key word) or
                    // template id. Notes containing only "export" pass only if TemplateAspectIds
                    // holds the raw id. AspectsList receives the raw id, not the prefixed one.
                    if (notes.ToLower().Contains("export") && notes.ToLower().Contains("frog") || Global.Get().TemplateAspectIds.Contains(value[0]))//Only export aspects with the correct key words
                    {
                        Global.Get().AspectsList.Add(value[0]);
                        // Write the row to the XML file
                        base.WriteRowToXML(row);
                    }
                }
                catch (Exception ex)
                {
                    base.WriteToLog(ex);
                    // break ends the whole loop, so one bad row, for example one with fewer than
                    // ten columns, drops every later aspect. Other report groups go on to the next
                    // row instead.
                    break;
                }
            }

            // ############ END ################
            base.WriteConsoleEnd();
        }

        public override int RunTest()
        {
            List<String[]> reportData = Global.Get().PopulateFromReport(groupTable.TableName);

            Global.Get().RunReportTest(columnsCount, reportData, simsPermissions);

            int aspectRef;

            string notes;

            foreach (String[] value in reportData)
            {
                aspectRef = 0;
                Int32.TryParse(value[0], out aspectRef);

                notes = value[9].ToLower();

                // Only the key-word test applies here, so aspects that qualify solely through
                // TemplateAspectIds are not counted.
                if (notes.ToLower().Contains("export") && notes.ToLower().Contains("frog"))  // Only export aspects with the correct key words
                {
                    Global.Get().AspectsList.Add(value[0]);
                }
            }

            // This is the size of the shared list, which also holds any ids added before this
            // call.
            return Global.Get().AspectsList.Count;
        }

        protected override void RunDebug(bool full)
        {
            base.WriteToDebug("Extracting Aspects: Reports");

            // ################### debug start #######################
            try
            {
                List<String[]> reportData = Global.Get().PopulateFromReport(groupTable.TableName);
                
                Global.Get().RunReportTest(columnsCount, reportData, simsPermissions);

                string notes;
                foreach (String[] value in reportData)
                {
                    notes = value[9].ToLower();
                    if (notes.ToLower().Contains("export") && notes.ToLower().Contains("frog"))// Only export aspects with the correct key words
                    {
                        Global.Get().AspectsList.Add(value[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error goes to the debug output, and the total below is still printed.
                base.WriteToDebug("ERROR::" + ex.Message);
            }
            // ################### debug end #######################
            base.WriteToDebug("Total: " + Global.Get().AspectsList.Count);
        }

        protected override void PreRequirements(String[] args) { }

        protected override void PostRequirements(String[] args) { }
    }
}
