/*
 * Extracts gradeset history periods from a report. Each row links a history id to its gradeset and
 * carries start and end dates, which fall back to the academic year bounds when they cannot be
 * parsed. RunTest reads the same report, runs the shared column check and returns the row count.
 * Errors in RunLive are logged without calling ExtractFailed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MISExtractor.Groups;
using LanvaRa;
using LanvaRa.Contacts;
using WelsaNo;
using SIMSExtractorLibrary.SIMSExceptions;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSGradesetHistory : MISGradesetHistory
    {
        SIMSPermissions simsPermissions;
        /// <summary>
        /// Number of columns expected per report row; RunLive reads indices 0 to 3.
        /// </summary>
        int columnsCount = 4;
                
        #region Live and Tests

        public override void RunLive()
        {
            WriteConsoleStart();

            try
            {
                List<string[]> values = Global.Get().PopulateFromReport(groupTable.TableName);

                DataRow newRow;

                DateTime start, finish;
                bool startPass, finishPass;

                foreach (string[] row in values)
                {
                    newRow = groupTable.NewRow();
                    // Column 0 is the gradeset id and column 3 the history id, both prefixed with
                    // the school reference; columns 1 and 2 are the dates.
                    newRow["GradesetID"] = School.Get().SchoolReference() + row[0];
                    newRow["ID"] = School.Get().SchoolReference() + row[3];
                    
                    start = DateTime.MinValue;
                    finish = DateTime.MaxValue;

                    // Both dates are parsed before either fallback is applied. TryParse sets its
                    // output to DateTime.MinValue on failure, so the initial values above are
                    // always overwritten.
                    startPass = DateTime.TryParse(row[1], out start);

                    finishPass = DateTime.TryParse(row[2], out finish);
                    
                    if (!startPass)
                    {
                        start = School.Get().AcademicYearStart();
                    }

                    if (!finishPass)
                    {
                        finish = School.Get().AcademicYearFinish();
                    }
                    
                    // Seconds are forced to 00 while hours and minutes are kept. For example, 3
                    // March at 14:35:27 is written as 03/03, the year and 14:35:00.
                    newRow["StartDate"] = start.ToString("dd/MM/yyyy HH:mm:00");
                    newRow["EndDate"] = finish.ToString("dd/MM/yyyy HH:mm:00");                    
                    
                    WriteRowToXML(newRow);
                }                                
            }
            catch (Exception ex)
            {
                WriteToLog(ex);
            }

            WriteConsoleEnd();
        }

        public override int RunTest()
        {
            List<string[]> values = Global.Get().PopulateFromReport(groupTable.TableName);
            Global.Get().RunReportTest(columnsCount, values, simsPermissions);

            // Returns the raw row count, with no filtering.
            return values.Count;
        }

        protected override void RunDebug(bool full)
        {
            WriteToDebug("Extracting Gradeset History: Reports");

            try
            {
                Global.Get().TeachersList = Employees.Get().TeachingStaff();
            }
            catch (Exception ex)
            {
                WriteToDebug("ERROR::" + ex.Message);
            }
                
            WriteToDebug("Total: " + Global.Get().TeachersList.Count.ToString());
        }
    
        protected override void PreRequirements(string[] args)
        { }

        protected override void PostRequirements(string[] args)
        { }
 
        #endregion
    }
}
