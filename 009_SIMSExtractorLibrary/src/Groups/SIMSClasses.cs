/*
 * Extracts class groups in two passes. First it writes one synthetic group per year group covering
 * the academic year, then one group per report row whose id is not yet in the shared class list. A
 * report row whose name contains "CLS" is matched by name against registration groups; on a match
 * the output id becomes the registration group's reference, and that registration group records
 * this class's id. Each written row is added to the shared class list, which is used to skip
 * duplicates. RunTest and RunDebug fill the same list without writing anything.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MISExtractor.Groups;
using LanvaRa;
using WelsaNo;
using SIMSExtractorLibrary.SIMSExceptions;
using SIMSExtractorLibrary.Classes;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSClasses : MISClasses
    {
        SIMSPermissions simsPermissions;
        /// <summary>
        /// Number of columns expected per report row; RunLive reads indices 0 to 6.
        /// </summary>
        int columnsCount = 7;

        #region Live and Tests

        public override void RunLive()
        {
            WriteConsoleStart();

            try
            {
                // The report is read before the year groups are written, so a failure reading it
                // stops the run before any row is output.
                List<string[]> values = Global.Get().PopulateFromReport(groupTable.TableName);

                DataRow newRow;

                foreach (YearGroup year in Global.Get().YearGroupsList)
                {
                    newRow = groupTable.NewRow();
                    newRow["Class_Group_ID"] = year.Reference;
                    // A name containing a "y" in either case is used as it stands, and any other
                    // name gets a "Year " prefix. For example, "7" becomes "Year 7" and "Yr7"
                    // stays as it is. The test matches any y anywhere, so "Nursery" is also left
                    // unchanged.
                    if (year.Name.ToLower().Contains("y"))
                    {
                        newRow["Class_Group_Name"] = year.Name;
                    }
                    else
                    {
                        newRow["Class_Group_Name"] = "Year " + year.Name;
                    }

                    // Year groups always span the whole academic year, written as day/month/year
                    // with start-of-day and end-of-day times.
                    newRow["Start_Date"] = School.Get().AcademicYearStart().ToString("dd/MM/yyyy") + " 00:00:00";
                    newRow["End_Date"] = School.Get().AcademicYearFinish().ToString("dd/MM/yyyy") + " 23:59:59";
                    WriteRowToXML(newRow);
                }

                bool continueCode;
                string groupCode, groupName, tempName;
                DateTime tempFrom, tempTo;

                foreach (string[] row in values)
                {
                    continueCode = true;

                    // Searches the shared class list by id and skips any row already listed, so
                    // each class id is written at most once. RunTest and RunDebug also add to this
                    // list, so running either of them before RunLive in the same process makes
                    // RunLive skip those classes.
                    foreach (Class c in Global.Get().ClassList)
                    {
                        if (c.ID.ToString() == row[0])
                        {
                            continueCode = false;
                            break;
                        }
                    }

                    if (continueCode)
                    {
                        newRow = groupTable.NewRow();
                        groupCode = School.Get().SchoolReference() + row[0];
                        groupName = row[1];

                        // The row is selected when its name contains "CLS" anywhere, but only the
                        // exact text "CLS " is removed before the case-insensitive name
                        // comparison. For example, "CLS 7A" matches a registration group named
                        // "7a", and that group's reference becomes the output id.
                        if (groupName.Contains("CLS"))
                        {
                            tempName = groupName.Replace("CLS ", "");
                            foreach (Reg r in Global.Get().RegList)
                            {
                                if (tempName.ToLower() == r.Name.ToLower())
                                {
                                    r.GroupReference = School.Get().SchoolReference() + row[0];
                                    groupCode = School.Get().SchoolReference() + r.Reference;
                                    break;
                                }
                            }
                        }

                        // The configured suffix is added after the registration lookup, so it
                        // never affects name matching.
                        if (MISExtractor.Global.Get().GroupSuffix.Length > 0)
                        {
                            groupName = groupName + " " + MISExtractor.Global.Get().GroupSuffix;
                        }

                        newRow["Class_Group_ID"] = groupCode;
                        newRow["Class_Group_Name"] = groupName;
                        newRow["Subject_Code"] = row[2];
                        newRow["Subject_Title"] = row[3];

                        // The subject id is prefixed and set only when column 4 is not empty.
                        if (row[4].Length > 0)                            
                        {
                            newRow["Subject_ID"] = School.Get().SchoolReference() + row[4];
                        }

                        tempFrom = DateTime.MinValue;
                        tempTo = DateTime.MaxValue;

                        // Dates that cannot be parsed fall back to the academic year bounds.
                        if (!DateTime.TryParse(row[5], out tempFrom))
                        {
                            tempFrom = School.Get().AcademicYearStart();
                        }

                        if (!DateTime.TryParse(row[6], out tempTo))
                        {
                            tempTo = School.Get().AcademicYearFinish();
                        }

                        newRow["Start_Date"] = tempFrom.ToString("dd/MM/yyyy") + " 00:00:00";
                        newRow["End_Date"] = tempTo.ToString("dd/MM/yyyy") + " 23:59:59";

                        WriteRowToXML(newRow);
                        // The class is recorded after it is written, so later rows and later
                        // passes with the same id are skipped.
                        Global.Get().ClassList.Add(new Class(row));
                    }
                }
            }
            catch (Exception ex)
            {                
                WriteToLog(ex);
                ExtractFailed();
            }

            WriteConsoleEnd();
        }

        /// <summary>
        /// Adds unseen report rows to the shared class list without writing any output. It returns
        /// the size of the whole list, which includes classes added before this call, not only this
        /// report's rows.
        /// </summary>
        public override int RunTest()
        {
            List<string[]> values = Global.Get().PopulateFromReport(groupTable.TableName);

            bool continueCode;

            foreach (string[] row in values)
            {
                continueCode = true;

                foreach (Class c in Global.Get().ClassList)
                {
                    if (c.ID.ToString() == row[0])
                    {
                        continueCode = false;
                        break;
                    }
                }

                if (continueCode)
                {
                    Global.Get().ClassList.Add(new Class(row));
                }
            }

            Global.Get().RunReportTest(columnsCount, values, simsPermissions);
            return Global.Get().ClassList.Count;
        }

        /// <summary>
        /// Builds a Class even for rows that are already listed, so it can print them with their
        /// validity when full is set. Only new classes are added, and the printed total is the size
        /// of the whole shared list.
        /// </summary>
        protected override void RunDebug(bool full)
        {
            WriteToDebug("Extracting Classes: Reports");
            try
            {
                List<string[]> values = Global.Get().PopulateFromReport(groupTable.TableName);

                bool valid;
                Class c;

                foreach (string[] row in values)
                {
                    valid = true;

                    foreach (Class temp in Global.Get().ClassList)
                    {
                        if (temp.ID.ToString() == row[0])
                        {
                            valid = false;
                            break;
                        }
                    }

                    c = new Class(row);

                    if (full)
                    {
                        WriteToDebugOnly(c.ID + ": " + c.Name + " :: Valid: " + valid.ToString());
                    }

                    if (valid)
                    {
                        Global.Get().ClassList.Add(c);
                    }
                }

                Global.Get().RunReportTest(columnsCount, values, simsPermissions);
            }
            catch (Exception ex)
            {
                WriteToDebug("ERROR::" + ex.Message);
            }
            
            WriteToDebug("Total: " + Global.Get().ClassList.Count.ToString());
        }
    
        protected override void PreRequirements(string[] args)
        { }

        protected override void PostRequirements(string[] args)
        { }
 
        #endregion
    }
}
