/*
 * Extracts the grades inside gradesets from a report, writing one output row per report row with
 * no filtering. Columns are mapped by position, and the grade id and gradeset history id are
 * prefixed with the school reference. RunTest and RunDebug read the same report and run the shared
 * column check. Failures in RunLive are logged without calling ExtractFailed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MISExtractor.Groups;
using LanvaRa;
using WelsaNo;
using SIMSExtractorLibrary.SIMSExceptions;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSGrades : MISGrades
    {
        SIMSPermissions simsPermissions;
        /// <summary>
        /// Number of columns expected per report row; RunLive reads indices 0 to 5.
        /// </summary>
        int columnsCount = 6;

        #region Live and Tests

        public override void RunLive()
        {
            WriteConsoleStart();

            try
            {
                List<string[]> values = Global.Get().PopulateFromReport(groupTable.TableName);

                DataRow newRow;

                foreach (string[] row in values)
                {
                    newRow = groupTable.NewRow();                    
                    // The report's column order differs from the output order: 0 is the order, 1
                    // the grade, 2 the description, 3 the value, 4 the id and 5 the gradeset
                    // history id.
                    newRow["ID"] = School.Get().SchoolReference() + row[4];
                    newRow["Description"] = row[2];
                    newRow["GradesetHistoryID"] = School.Get().SchoolReference() + row[5];
                    newRow["Grade"] = row[1];
                    newRow["Value"] = row[3];
                    newRow["Order"] = row[0];
                    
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
            // Returns the raw row count.
            Global.Get().RunReportTest(columnsCount, values, simsPermissions);

            return values.Count;
        }

        protected override void RunDebug(bool full)
        {
            WriteToDebug("Extracting Grades: Reports");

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
                
            // If reading the report throws, the printed total is 0 because values is still the
            // empty list.
            WriteToDebug("Total: " + values.Count.ToString());
        }
    
        protected override void PreRequirements(string[] args)
        { }

        protected override void PostRequirements(string[] args)
        { }
 
        #endregion
    }
}
