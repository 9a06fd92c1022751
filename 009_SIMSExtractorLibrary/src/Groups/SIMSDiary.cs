/*
 * Pulls the report named after groupTable's table through Global.PopulateFromReport and writes
 * each row as a class group, with ids and names prefixed by the school reference. RunTest and
 * RunDebug fetch the same report and pass it to Global.RunReportTest, which checks only the first
 * row's column count against columnsCount.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MISExtractor;
using SIMSExtractorLibrary.Classes;

namespace SIMSExtractorLibrary.Groups
{
    /// <summary>
    /// Turns diary report rows into class-group rows. Each row must have seven columns; a row whose
    /// last one is not a date is skipped.
    /// </summary>
    public class SIMSDiary : MISExtractor.Groups.MISDiary
    {
        private int columnsCount = 7;

        public SIMSDiary()
            : base()
        {
        }
        

        #region Private Class Members
        /// <summary>
        /// Passed to RunReportTest, which attaches it to the MissingPermissions it throws when the
        /// column count differs.
        /// </summary>
        private global::SIMSExtractorLibrary.SIMSExceptions.SIMSPermissions simsPermissions;
        #endregion

        
        #region Overridable methods

        public override void RunLive()
        {
            WriteConsoleStart();
            try
            {
                // Any exception here, from the report run or a row shorter than seven values, ends
                // the whole loop; rows already written stay written and ExtractFailed marks the
                // extract.
                List<string[]> reportPopulate = Global.Get().PopulateFromReport(groupTable.TableName);
                foreach (string[] s in reportPopulate)
                {
                    DataRow dr = groupTable.NewRow();
                    dr["Class_Group_ID"] = WelsaNo.School.Get().SchoolReference() + s[0];
                    // An empty name is left unset rather than written as the bare school
                    // reference.
                    if (s[1].Length > 0)
                        dr["Class_Group_Name"] = WelsaNo.School.Get().SchoolReference() + s[1];
                    dr["Class_Group_Code"] = s[2];
                    dr["Lecturer1"] = s[3];
                    dr["Lecturer2"] = s[4];
                    // Both dates are copied as raw report text; only the end date is parsed,
                    // below, using the current culture.
                    dr[START_DATE] = s[5];
                    dr[END_DATE] = s[6];
                    // Only rows dated after the academic year start are written; a date that
                    // cannot be parsed skips that row only.
                    DateTime endDate;
                    // The comparison is strict, so an end date equal to the academic year start is
                    // also skipped.
                    if (DateTime.TryParse(s[6], out endDate) && endDate > WelsaNo.School.Get().AcademicYearStart())
                        WriteRowToXML(dr);                   
                }
            }
            catch (Exception exc)
            {
                WriteToLog(exc);
                ExtractFailed();
            }
            WriteConsoleEnd();
        }

        /// <summary>
        /// Returns the row count; a failed column check throws.
        /// </summary>
        public override int RunTest()
        {
            // An empty report passes the check and returns 0.
            List<string[]> reportPopulate = Global.Get().PopulateFromReport(groupTable.TableName);
            Global.Get().RunReportTest(columnsCount, reportPopulate, simsPermissions);
            return reportPopulate.Count;
        }

        #region Writes to debugstream
        //DEBUG
        protected override void RunDebug(bool full)
        {
            WriteToDebug("Extracting Diary Needs: Reports");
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
            // Printed even after an error; if the report itself failed the total is 0, but a
            // failed column check still shows the fetched count.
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
