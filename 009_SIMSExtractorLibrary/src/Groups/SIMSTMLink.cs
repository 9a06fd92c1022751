/*
 * Writes template-to-marksheet link rows, each pairing a template id and a marksheet id both
 * prefixed with the school reference. Unlike the diary and SEN extracts, errors are handled per
 * row: a bad row is logged and skipped while the rest continue.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSTMLink : MISExtractor.Groups.MISTMLink
    {
        private int columnsCount = 2;

        public SIMSTMLink()
            : base()
        {
        }

        #region Private Class Members
        private global::SIMSExtractorLibrary.SIMSExceptions.SIMSPermissions simsPermissions;
        #endregion
        #region Overridable methods

        public override void RunLive()
        {
            WriteConsoleStart();
            // Outside any try, so a failure running the report propagates to the caller, and
            // ExtractFailed is never called here.
            List<string[]> reportPopulate = Global.Get().PopulateFromReport(groupTable.TableName);
            foreach (string[] s in reportPopulate)
            {
                try
                {
                    DataRow dr = groupTable.NewRow();
                    dr["TemplateId"] = WelsaNo.School.Get().SchoolReference() + s[0];
                    dr["MarksheetId"] = WelsaNo.School.Get().SchoolReference() + s[1];
                    WriteRowToXML(dr);
                }
                catch (Exception exc)
                {
                    // A row with fewer than two values lands here and is skipped; the extract is
                    // not marked failed.
                    WriteToLog(exc);
                }
            }
            WriteConsoleEnd();
        }

        public override int RunTest()
        {
            List<string[]> reportPopulate = Global.Get().PopulateFromReport(groupTable.TableName);
            // Only the first row is checked for two columns; an empty report returns 0 without
            // error.
            Global.Get().RunReportTest(columnsCount, reportPopulate, simsPermissions);
            return reportPopulate.Count;
        }

        #region Writes to debugstream
        //DEBUG
        protected override void RunDebug(bool full)
        {
            WriteToDebug("Extracting Templates: Report");
            List<string[]> reportPopulate = new List<string[]>();
            try
            {
                reportPopulate = Global.Get().PopulateFromReport(groupTable.TableName);
                Global.Get().RunReportTest(columnsCount, reportPopulate, simsPermissions);
            }
            catch (Exception exc)
            {
                WriteToDebug("ERROR::" + exc.Message);
            }
            WriteToDebug("Total: " + reportPopulate.Count.ToString());
        }
        #endregion


        protected override void PreRequirements(string[] args)
        {
        }

        protected override void PostRequirements(string[] args)
        {
        }
        #endregion
    }
}
