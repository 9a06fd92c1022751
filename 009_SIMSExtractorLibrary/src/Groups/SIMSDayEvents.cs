/*
 * Extracts timetable days. GetValues reads the report and keeps rows whose date range covers the
 * present moment and whose name and timetable pair is not yet in the shared day events list,
 * appending a DayEvent for each row it keeps. RunLive then writes every entry in that shared list,
 * including entries added by earlier calls in the same process. RunTest and RunDebug also call
 * GetValues, so they add to the shared list too. A failure in RunLive is logged and ExtractFailed
 * is called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MISExtractor.Groups;
using LanvaRa;
using LanvaRa.Contacts;
using WelsaNo;
using SIMSExtractorLibrary.Classes;
using SIMSExtractorLibrary.SIMSExceptions;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSDayEvents : MISDayEvents
    {
        SIMSPermissions simsPermissions;
        /// <summary>
        /// Number of columns expected per report row; GetValues reads indices 0 to 4.
        /// </summary>
        int columnsCount = 5;

        #region Live

        public override void RunLive()
        {
            WriteConsoleStart();

            try
            {
                GetValues();

                DataRow newRow;

                // Iterates the shared list, not the rows that GetValues returned.
                foreach (DayEvent x in Global.Get().DayEventsList)
                {
                    newRow = groupTable.NewRow();
                    newRow["Day_ID"] = x.Reference;
                    newRow["Day_Name"] = x.Name;
                    newRow["Day_Order"] = x.Order;
                    // The timetable id is prefixed here, while Day_ID is the reference already
                    // built in GetValues.
                    newRow["TimetableId"] = School.Get().SchoolReference() + x.TimetableID;
                    WriteRowToXML(newRow);
                }
            }
            catch (Exception ex)
            {
                WriteToLog(ex);
                ExtractFailed();
            }

            WriteConsoleEnd();
        }
    
        #endregion

        #region Tests

        /// <summary>
        /// Column 0 is the timetable id, column 1 the day name, and columns 3 and 4 the start and
        /// end dates. A row is kept only if no listed event has the same name and timetable, and
        /// start &lt;= now &lt;= finish. Missing dates default to the academic year, so a row with
        /// both dates blank is kept during the year.
        /// </summary>
        public List<string[]> GetValues()
        {
            List<string[]> values = Global.Get().PopulateFromReport(groupTable.TableName);
            List<string[]> valid = new List<string[]>();

            bool isValid;
            DateTime start, finish;
            string newRowID;

            foreach (string[] row in values)
            {
                isValid = true;

                foreach (DayEvent de in Global.Get().DayEventsList)
                {
                    if ((de.Name == row[1]) && (de.TimetableID == row[0]))
                    {
                        isValid = false;
                        break;
                    }
                }

                start = DateTime.MinValue;
                finish = DateTime.MaxValue;

                if (!DateTime.TryParse(row[3], out start))
                {
                    start = School.Get().AcademicYearStart();
                }

                if (!DateTime.TryParse(row[4], out finish))
                {
                    finish = School.Get().AcademicYearFinish();
                }

                if (isValid && (finish >= DateTime.Now) && (start <= DateTime.Now))
                {
                    isValid = true;                    
                }
                else
                {
                    isValid = false;
                }

                newRowID = string.Empty;

                if (isValid)
                {
                    // The id joins the school reference, the list's current count and the
                    // timetable id; for example, reference "S", count 3 and timetable "12" give
                    // "S312". The count makes the ids differ for days of the same timetable.
                    newRowID = School.Get().SchoolReference() + Global.Get().DayEventsList.Count.ToString() + row[0];
                    Global.Get().DayEventsList.Add(new DayEvent(row, newRowID));                    
                    valid.Add(row);
                }
            }

            return valid;
        }
        
        public override int RunTest()
        {
            List<string[]> values = GetValues();

            Global.Get().RunReportTest(columnsCount, values, simsPermissions);

            return values.Count;
        }

        protected override void RunDebug(bool full)
        {
            WriteToDebug("Extracting Day Events: Reports");
            
            List<string[]> values = new List<string[]>();

            try
            {
                values = GetValues();                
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
 
        #endregion
    }
}
