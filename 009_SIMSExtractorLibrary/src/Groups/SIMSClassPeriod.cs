/*
 * Extracts the links between class groups, timetable periods, rooms and teachers from a report,
 * keeping only links whose end date has not yet passed. GetValues reads and filters the report
 * rows, filling in missing dates from the academic year, and RunLive, RunTest and RunDebug all use
 * it. RunLive prefixes ids with the school reference, resolves the teacher through the merge map
 * when merging, and blanks any teacher not in the shared employee list before writing each row. An
 * exception in RunLive is logged and ExtractFailed is called.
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
    public class SIMSClassPeriod : MISClassPeriod
    {
        SIMSPermissions simsPermissions;
        /// <summary>
        /// Number of columns expected per report row; GetValues and RunLive read indices 0 to 6.
        /// </summary>
        int columnsCount = 7;

        #region Live

        public override void RunLive()
        {
            WriteConsoleStart();

            string reference = string.Empty;

            try
            {
                DataRow newRow;

                foreach (string[] row in GetValues())
                {
                    newRow = groupTable.NewRow();

                    // Column 1 is the class period id, column 0 the base group and column 2 the
                    // period; each is prefixed with the school reference.
                    newRow["Class_Period_ID"] = School.Get().SchoolReference() + row[1];
                    newRow["BaseGroup_ID"] = School.Get().SchoolReference() + row[0];
                    newRow["Period_ID"] = School.Get().SchoolReference() + row[2];

                    // Column 6 holds the teacher id, and an empty value leaves Teacher_ID unset at
                    // this point.
                    if (row[6].Length > 0)
                    {
                        if (MISExtractor.Global.Get().Merge)
                        {
                            try
                            {
                                Console.WriteLine(row[6]);
                                // With merging on, the teacher id must parse as an int and exist
                                // in the merge map. A parse failure or a missing key ends in the
                                // catch and gives an empty reference.
                                reference = Global.Get().TeacherMergeIds[int.Parse(row[6])].ToString();
                            }
                            catch
                            {
                                reference = string.Empty;
                            }
                        }
                        else
                        {
                            reference = School.Get().SchoolReference() + row[6];
                        }
                        
                        newRow["Teacher_ID"] = reference;
                    }

                    // Column 3 is the room, and an empty value leaves Room_ID unset.
                    if (row[3].Length > 0)
                    {
                        newRow["Room_ID"] = School.Get().SchoolReference() + row[3];
                    }

                    // These are the date strings GetValues may already have replaced with the
                    // academic year bounds.
                    newRow["Start_Date"] = row[4];
                    newRow["End_Date"] = row[5];

                    // The dates are stored first and then converted in place, so the converted
                    // form replaces the raw text.
                    if (MISExtractor.Global.Get().UseUSDateFormat)
                    {
                        newRow["Start_Date"] = Global.Get().ConvertUSDateFormat(newRow["Start_Date"].ToString());
                        newRow["End_Date"] = Global.Get().ConvertUSDateFormat(newRow["End_Date"].ToString());
                    }

                    // A teacher reference that is not in the shared employee list is cleared. This
                    // check also runs for rows where no teacher was set.
                    if (!Global.Get().EmployeesList.Contains(newRow["Teacher_ID"].ToString()))
                    {
                        newRow["Teacher_ID"] = "";
                    }

                    WriteRowToXML(newRow);
                }
            }
            catch (Exception ex)
            {                
                WriteToLog(ex);
                // Marks the extract as failed after any exception, so a partial run is not treated
                // as complete.
                ExtractFailed();
            }

            WriteConsoleEnd();
        }
    
        #endregion

        #region Tests

        /// <summary>
        /// Returns report rows that have a non-empty class period id and an end date of now or
        /// later. A start or end date that cannot be parsed is overwritten in the row with the
        /// academic year start or finish, so callers see the filled-in value. For example, a blank
        /// end date becomes the year finish, and the row is kept while that year is running. The
        /// start date is never used to filter.
        /// </summary>
        List<string[]> GetValues()
        {
            List<string[]> values = Global.Get().PopulateFromReport(groupTable.TableName);            
            List<string[]> valid = new List<string[]>();

            DateTime start, finish;
            foreach (string[] row in values)
            {
                if (row[1].Length != 0)
                {
                    start = DateTime.MinValue;
                    finish = DateTime.MaxValue;

                    if (!DateTime.TryParse(row[4], out start))
                    {
                        start = School.Get().AcademicYearStart();
                        row[4] = start.ToString();
                    }

                    if (!DateTime.TryParse(row[5], out finish))
                    {
                        finish = School.Get().AcademicYearFinish();
                        row[5] = finish.ToString();
                    }

                    if (finish >= DateTime.Now)
                    {
                        valid.Add(row);
                    }

                    // In debug mode every row with an id is logged, whether or not it passed the
                    // date filter.
                    if (MISExtractor.Global.Get().IsDebug)
                    {
                        WriteToDebugOnly((row[1] + ": Group ID: " + row[0] + " Period ID: " + row[2] + " Teacher ID: " + row[6] + " " + row[4] + " " + row[5]));
                    }
                }
            }

            return valid;
        }

        /// <summary>
        /// Returns the count after filtering, not the raw size of the report.
        /// </summary>
        public override int RunTest()
        {
            List<string[]> valid = GetValues();

            Global.Get().RunReportTest(columnsCount, valid, simsPermissions);            

            return valid.Count;
        }

        protected override void RunDebug(bool full)
        {
            WriteToDebug("Extracting Class Periods: Reports");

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
                
            // If GetValues throws, the printed total is 0 because values is still the empty list.
            WriteToDebug("Total: " + values.Count.ToString());
        }
    
        protected override void PreRequirements(string[] args)
        { }

        protected override void PostRequirements(string[] args)
        { }
 
        #endregion
    }
}
