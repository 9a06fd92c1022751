/*
 * Exports timetable periods from a report. It keeps only periods whose day name and timetable id
 * match an entry in DayEventsList and whose dates overlap the current academic year. GetValues
 * does this filtering, swaps the day name for the day's reference and adds each kept period to
 * PeriodEventsList, which SIMSPeriodInstances later uses to choose period instances. RunLive,
 * RunTest and RunDebug all go through GetValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MISExtractor.Groups;
using WelsaNo;
using System.Data;
using SIMSExtractorLibrary.Classes;
using SIMSExtractorLibrary.SIMSExceptions;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSPeriodEvents : MISPeriodEvents
    {
        public SIMSPeriodEvents()
            : base()
        {
            
        }

        public override void RunLive()
        {
            WriteConsoleStart();

            try
            {
                List<String[]> resultSet = GetValues();
                foreach (String[] arrRow in resultSet)
                {
                    DataRow nRow = groupTable.NewRow();
                    nRow["Period_ID"] = WelsaNo.School.Get().SchoolReference() + arrRow[0];
                    nRow["Period_Name"] = arrRow[1];
                    nRow["Period_Order"] = arrRow[2];
                    // Column 4 holds the day reference by now, because GetValues replaced the day
                    // name.
                    nRow["Day_ID"] = arrRow[4];
                    WriteRowToXML(nRow);
                }
            }
            catch(Exception ex)
            {
                WriteToLog(ex);
                ExtractFailed();
            }
            
            WriteConsoleEnd();
        }

        public List<String[]> GetValues()
        {
            // Column map: 0 id, 1 name, 2 order, 3 timetable id, 4 day name, 5 start, 6 end.
            List<String[]> resultSet = Global.Get().PopulateFromReport(groupTable.TableName);
            List<String[]> validResultSet = new List<string[]>();

            bool validRow;
            DateTime start, end;
            PeriodEvent pe;
            foreach (String[] arrRow in resultSet)
            {
                validRow = false;
                foreach (Classes.DayEvent d in Global.Get().DayEventsList)
                {
                    // A row matches when both the day name and the timetable id agree as text;
                    // only the first matching day is used.
                    if (d.Name == arrRow[4] && d.TimetableID.ToString() == arrRow[3])
                    {

                        arrRow[4] = d.Reference; // swap names for id's
                        validRow = true;
                        break;
                    }
                }

                start = DateTime.MinValue;
                end = DateTime.MaxValue;

                // A missing or unparseable date falls back to the academic year bounds, so such a
                // row can still pass the overlap test below.
                if (!DateTime.TryParse(arrRow[5], out start))
                {
                    start = WelsaNo.School.Get().AcademicYearStart();
                }

                if (!DateTime.TryParse(arrRow[6], out end))
                {
                    end = WelsaNo.School.Get().AcademicYearFinish();
                }

                // The row is rewritten in place with the dates in the current culture's default
                // format, so later readers of the array see the resolved dates.
                arrRow[5] = start.ToString();    
                arrRow[6] = end.ToString();   

                if (MISExtractor.Global.Get().IsDebug)
                {
                    pe = new PeriodEvent(arrRow);

                    WriteToDebugOnly(pe.ID + ": " + pe.Name + " " + start.ToString() + " " + end.ToString() + " TimetableId: " + arrRow[3] + " DayId: " + arrRow[4] + " :: IsValid: " + validRow);
                }


                // Keeps a period whose span overlaps the academic year; the comparisons are
                // strict, so a period ending exactly at the year's start is dropped.
                if (validRow && end > WelsaNo.School.Get().AcademicYearStart() && start < WelsaNo.School.Get().AcademicYearFinish())
                {
                    validResultSet.Add(arrRow);

                    // Every call appends to the shared PeriodEventsList, whether it comes from
                    // RunLive, RunTest or RunDebug.
                    Global.Get().PeriodEventsList.Add(new Classes.PeriodEvent(arrRow));
                }
            }

            return validResultSet;
        }

        /// <summary>
        /// RunReportTest is given the filtered rows, not the raw report, so its row count matches
        /// what RunLive would write.
        /// </summary>
        public override int RunTest()
        {
            List<String[]> resultSet = GetValues();
            // run test
            Global.Get().RunReportTest(columnsCount, resultSet, simsPermissions);
            return resultSet.Count;
        }

        protected override void RunDebug(bool full)
        {
            WriteToDebug("Extracting Period Events: Report");
            List<String[]> resultSet = new List<String[]>();
            try
            {
                resultSet = GetValues();
                // run test
                Global.Get().RunReportTest(columnsCount, resultSet, simsPermissions);
            }
            catch (Exception e)
            {
                WriteToDebug("ERROR::" + e.Message);
            }
            WriteToDebug("Total: " + resultSet.Count);
        }

        #region Custom
        /// <summary>
        /// Number of columns RunReportTest checks against, matching indices 0 to 6 read in
        /// GetValues.
        /// </summary>
        private int columnsCount = 7;
        private SIMSPermissions simsPermissions;
        #endregion

        protected override void PreRequirements(string[] args)
        {
            
        }

        protected override void PostRequirements(string[] args)
        {
           
        }
    }
}
