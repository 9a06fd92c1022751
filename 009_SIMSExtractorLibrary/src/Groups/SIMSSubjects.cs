/*
 * Reads subject rows from the report named after the group table and writes ID, Title and Code for
 * each. The ID is the school reference plus the first column. The title gets GroupSuffix appended
 * when one is set. RunTest and RunDebug check the same report against a column count of three.
 */
using System;
using System.Collections.Generic;
using MISExtractor;
using MISExtractor.Groups;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSSubjects : MISSubjects
    {
        /// <summary>
        /// Column count passed to RunReportTest for the subject report.
        /// </summary>
        private int columnsCount = 3;

        private SIMSExceptions.SIMSPermissions simsPermissions;

        public override void RunLive()
        {
            this.WriteConsoleStart();
            // One try covers the whole loop, so the first failing row stops the remaining subjects
            // and marks the extract failed.
            try
            {
                List<string[]> subjects = Global.Get().PopulateFromReport(this.groupTable.TableName);
                foreach (string[] values in subjects)
                {
                    System.Data.DataRow row = this.groupTable.NewRow();
                    row["ID"] = WelsaNo.School.Get().SchoolReference() + values[0];

                    row["Title"] = values[1];
                    // The suffix is only added when non-empty; for example, title "Maths" with
                    // suffix "B" becomes "Maths B".
                    if (MISExtractor.Global.Get().GroupSuffix.Length > 0)
                    {
                        row["Title"] += " " + MISExtractor.Global.Get().GroupSuffix;
                    }
                    row["Code"] = values[2];
                    this.WriteRowToXML(row);
                }
            }
            catch (Exception ex)
            {
                this.WriteToLog(ex);
                this.ExtractFailed();
            }
            this.WriteConsoleEnd();
        }

        public override int RunTest()
        {
            List<string[]> subjects = Global.Get().PopulateFromReport(this.groupTable.TableName);
            Global.Get().RunReportTest(this.columnsCount, subjects, this.simsPermissions);
            // This is the count of report rows before any processing.
            return subjects.Count;
        }

        protected override void RunDebug(bool full)
        {
            this.WriteToDebug("Extracting Subjects: Reports");
            List<string[]> subjects = new List<string[]>();
            try
            {
                subjects = Global.Get().PopulateFromReport(this.groupTable.TableName);
                Global.Get().RunReportTest(this.columnsCount, subjects, this.simsPermissions);
            }
            catch (Exception ex)
            {
                this.WriteToDebug("ERROR::" + ex.Message);
            }
            // If the report call throws, subjects is still the empty list, so the total printed is
            // 0.
            this.WriteToDebug("Total: " + subjects.Count.ToString());
        }

        protected override void PreRequirements(string[] args)
        {

        }

        protected override void PostRequirements(string[] args)
        {

        }
    }
}
