/*
 * Extracts one attendance summary row per pupil into the group's XML output, taking the figures
 * either from a named report or from per-pupil summary objects. RunLive picks the source with the
 * UseAttendanceSummaryCode setting: RunCode walks the shared pupil list and fetches each pupil's
 * summary, while RunReport maps the report's eight columns by position onto the output columns.
 * RunTest counts what would be extracted and stops the code path at ten pupils. RunDebug always
 * exercises the report path.
 */
using System;
using System.Data;
using System.Collections.Generic;
using MISExtractor.Groups;
using LanvaRa.Attendance;
using LanvaRa;
using LanvaRa.Contacts;
using SIMSExtractorLibrary;
using WelsaNo;
using SIMSExtractorLibrary.SIMSExceptions;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSAttendanceSummary : MISAttendanceSummary
    {
        /// <summary>
        /// Handed to the shared report column check together with columnsCount.
        /// </summary>
        SIMSPermissions simsPermissions;
        /// <summary>
        /// Number of columns each report row is expected to carry; RunReport reads indices 0 to 7.
        /// </summary>
        int columnsCount = 8;

        /// <summary>
        /// Reads the report named after the group table. Column 0 is the pupil id, and columns 1 to
        /// 7 feed Present through ApprovedEdActivity in that order, so reordering the report's
        /// columns shifts every figure.
        /// </summary>
        private void RunReport()
        {
            List<string[]> values = Global.Get().PopulateFromReport(groupTable.TableName);
            string pupilId = string.Empty;

            foreach (string[] row in values)
            {
                if (MISExtractor.Global.Get().Merge)
                {
                    // With merging on, the pupil id comes from the merge map; a pupil missing from
                    // the map was not extracted, so the row is skipped.
                    if (!Global.Get().PupilMergeIds.ContainsKey(row[0]))
                    {
                        continue;
                    }
                    pupilId = Global.Get().PupilMergeIds[row[0]].ToString();
                }
                else
                {
                    // Without merging, the report id is prefixed with the school reference; for
                    // example, reference "S1" and pupil "123" give "S1123".
                    pupilId = School.Get().SchoolReference() + row[0];
                }

                DataRow newRow = groupTable.NewRow();

                newRow["StudentID"] = pupilId;
                newRow["Present"] = row[1];
                newRow["Authorised"] = row[2];
                newRow["UnAuthorised"] = row[3];
                newRow["UnExplained"] = row[4];
                newRow["LateBefore"] = row[5];
                newRow["LateAfter"] = row[6];
                newRow["ApprovedEdActivity"] = row[7];

                // Each row is written out as soon as it is built.
                WriteRowToXML(newRow);
            }
        }

        /// <summary>
        /// Builds rows from per-pupil summary objects instead of a report. The student id is the
        /// summary's PupilRef as it stands, so no merge lookup or school prefix is applied on this
        /// path.
        /// </summary>
        private void RunCode()
        {
            AttendanceSummary pupilSummary;

            foreach (Pupil pupil in Global.Get().PupilsList)
            {
                // Makes one summary lookup per pupil in the shared list, so the work grows with
                // the number of pupils.
                pupilSummary = Pupils.Get().GetAttendanceSummary(pupil.ID);
                DataRow newRow = groupTable.NewRow();

                newRow["StudentID"] = pupilSummary.PupilRef;
                newRow["Present"] = pupilSummary.Present;
                newRow["Authorised"] = pupilSummary.AuthorisedAbsences;
                newRow["UnAuthorised"] = pupilSummary.UnAuthorisedAbsences;
                newRow["UnExplained"] = pupilSummary.UnExplainedAbsences;
                newRow["LateBefore"] = pupilSummary.LateBefore;
                newRow["LateAfter"] = pupilSummary.LateAfter;
                newRow["ApprovedEdActivity"] = pupilSummary.ApprovedEducationActivity;

                WriteRowToXML(newRow);
            }
        }

        /// <summary>
        /// An exception from either path is logged and the method still reaches WriteConsoleEnd.
        /// ExtractFailed is not called here.
        /// </summary>
        public override void RunLive()
        {
            WriteConsoleStart();

            try
            {
                if (MISExtractor.Global.Get().UseAttendanceSummaryCode)
                {
                    RunCode();
                }
                else
                {
                    RunReport();
                }
            }
            catch (Exception ex)
            {
                WriteToLog(ex);
            }

            WriteConsoleEnd();            
        }
      
        /// <summary>
        /// On the code path it fetches summaries for at most the first ten pupils and returns that
        /// count: 25 pupils return 10, and 4 pupils return 4. On the report path it runs the shared
        /// column check and returns the full row count. Exceptions are not caught in this method.
        /// </summary>
        public override int RunTest()
        {
            int records = 0;

            if (MISExtractor.Global.Get().UseAttendanceSummaryCode)
            {
                foreach (Pupil pupil in Global.Get().PupilsList)
                {
                    AttendanceSummary pupilSummary = Pupils.Get().GetAttendanceSummary(pupil.ID);
                    records++;
                    if (records == 10)
                    {
                        break;
                    }

                }
            }
            else
            {
                List<string[]> values = Global.Get().PopulateFromReport(groupTable.TableName);
                Global.Get().RunReportTest(columnsCount, values, simsPermissions);

                records = values.Count;
            }

            return records;
        }

        /// <summary>
        /// Tests the report path whatever UseAttendanceSummaryCode says. If reading the report
        /// throws, the printed total is 0 because values is still the empty list.
        /// </summary>
        protected override void RunDebug(bool full)
        {
            WriteToDebug("Extracting Attendance Summary: Reports");

            List<string[]> values = new List<string[]>();

            try
            {
                values = Global.Get().PopulateFromReport(groupTable.TableName);
                Global.Get().RunReportTest(columnsCount, values, simsPermissions);
            }
            catch (Exception ex)
            {
                WriteToDebug("ERROR::" + ex.Message);
            }
                
            WriteToDebug("Total: " + values.Count.ToString());
        }
    
        protected override void PreRequirements(string[] args)
        { }

        protected override void PostRequirements(string[] args)
        { }
 
    }
}
