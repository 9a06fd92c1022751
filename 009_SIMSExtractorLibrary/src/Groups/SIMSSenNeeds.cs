/*
 * Converts SEN report rows into rows keyed by a prefixed reference and a student id, writing each
 * through WriteRowToXML. The student id comes from Global's PupilMergeIds when merging is on, or
 * from the school reference plus the report's pupil id otherwise. RunTest and RunDebug fetch the
 * same report and check its first row against six columns.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSSenNeeds : MISExtractor.Groups.MISSenNeeds
    {
        private int columnsCount = 6;

        public SIMSSenNeeds()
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
            // Declared once outside the loop and overwritten for every row before use.
            string studentId = string.Empty;
            try
            {
                List<string[]> reportPopulate = Global.Get().PopulateFromReport(groupTable.TableName);
                foreach (string[] s in reportPopulate)
                {
                    // With merging on, the pupil id is mapped through PupilMergeIds; a pupil with
                    // no entry was not extracted, so its row is skipped.
                    if (MISExtractor.Global.Get().Merge && !Global.Get().PupilMergeIds.ContainsKey(s[2]))
                        continue;
                    // Merge off with prefix "S1" and pupil id "42" gives "S142"; merge on uses the
                    // mapped value's ToString instead, with no prefix added.
                    if (MISExtractor.Global.Get().Merge)
                        studentId = Global.Get().PupilMergeIds[s[2]].ToString();
                    else
                        studentId = WelsaNo.School.Get().SchoolReference() + s[2];
                    DataRow dr = groupTable.NewRow();
                    // Column order is ranking, reference, pupil id, type, type code, description.
                    dr["Ref"] = WelsaNo.School.Get().SchoolReference() + s[1];
                    dr["StudentId"] = studentId;
                    dr["Type"] = s[3];
                    dr["TypeCode"] = s[4];
                    dr["Ranking"] = s[0];
                    dr["Description"] = s[5];
                    WriteRowToXML(dr);
                }
            }
            catch (Exception exc)
            {
                // A row with fewer than six values throws out of the loop to here, ending the
                // extract after any rows already written.
                WriteToLog(exc);
                ExtractFailed();
            }
            WriteConsoleEnd();
        }

        public override int RunTest()
        {
            List<string[]> reportPopulate = Global.Get().PopulateFromReport(groupTable.TableName);
            Global.Get().RunReportTest(columnsCount, reportPopulate, simsPermissions);
            return reportPopulate.Count;
        }

        #region Writes to debugstream
        //DEBUG
        protected override void RunDebug(bool full)
        {
            WriteToDebug("Extracting SEN Needs: Reports");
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
            // Reports 0 when the report itself failed, but the fetched count when only the column
            // check failed.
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
