/*
 * Extracts gradeset definitions from a report, one output row per report row. The id comes from
 * column 2 with the school reference prefixed, the name and description from columns 0 and 1, and
 * the supplier from column 3. RunTest and RunDebug read the same report and pass it to the shared
 * column check. RunLive logs errors without calling ExtractFailed.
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
    public class SIMSGradesets : MISGradesets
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
                
                foreach (string[] row in values)
                {
                    newRow = groupTable.NewRow();
                    newRow["ID"] = School.Get().SchoolReference() + row[2];
                    newRow["Name"] = row[0];
                    newRow["Description"] = row[1];
                    newRow["Supplier"] = row[3];
                    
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
            WriteToDebug("Extracting Gradesets: Reports");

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
