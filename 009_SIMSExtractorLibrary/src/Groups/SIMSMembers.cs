/*
 * Exports rows that link pupils to groups, from two sources in turn. First, each year-group
 * membership that SIMSPupils.RunLive stored in YearGroupMembersList becomes a row spanning the
 * school's academic year. Then each row of this group's report whose class id matches a Class in
 * ClassList becomes a row with the report's own dates. In merge mode pupils are identified by the
 * merge ids built during the pupil run, otherwise by a school-prefixed id, so pupils must be
 * extracted first. RunTest and RunDebug only count the report rows that match a class.
 */
using System;
using System.Collections.Generic;
using MISExtractor.Groups;
using WelsaNo;
using SIMSExtractorLibrary.Classes;
using System.Data;
using SIMSExtractorLibrary.SIMSExceptions;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSMembers : MISMembers
    {
        /// <summary>
        /// Number of columns RunReportTest checks the report against: class id, pupil id, start and
        /// end, read as indices 0 to 3 below.
        /// </summary>
        private int columnsCount = 4;
        private SIMSPermissions simsPermissions;
        
        public SIMSMembers()
            : base()
        {
            
        }

        public override void RunLive()
        {
            WriteConsoleStart();

            // Reassigned on every row before it is used, in both loops.
            string pupilID = string.Empty;
            try
            {
                foreach (YearGroupMember ygm in Global.Get().YearGroupMembersList)
                {
                    if (MISExtractor.Global.Get().Merge)
                    {
                        // In merge mode a pupil with no merge id is skipped, as in the
                        // registration loop below.
                        if (!Global.Get().PupilMergeIds.ContainsKey(ygm.Pupil.ID.ToString()))
                        {
                            continue;
                        }
                        pupilID = Global.Get().PupilMergeIds[ygm.Pupil.ID.ToString()].ToString();
                    }
                    else
                    {
                        pupilID = ygm.Pupil.FrogReference;
                    }

                    DataRow nRow = groupTable.NewRow();
                    // Collapses a doubled word, so a reference "YearYear 7" becomes "Year 7";
                    // references without the doubled word pass unchanged.
                    nRow["BaseGroupID"] = ygm.YearGroup.Reference.Replace("YearYear","Year");
                    nRow["Ref"] = pupilID;
                    // Year-group membership has no dates of its own, so every such row spans the
                    // academic year taken from the school settings.
                    nRow["Start"] = WelsaNo.School.Get().AcademicYearStart();
                    nRow["End"] = WelsaNo.School.Get().AcademicYearFinish();

                    // The cells first hold what the school returns; in US-format mode they are
                    // then replaced by the converted text of their string form.
                    if (MISExtractor.Global.Get().UseUSDateFormat)
                    {
                        nRow["Start"] = Global.Get().ConvertUSDateFormat(nRow["Start"].ToString());
                        nRow["End"] = Global.Get().ConvertUSDateFormat(nRow["End"].ToString());
                    }
                   
                    WriteRowToXML(nRow);
                }

                // The report is read only after all year-group rows are written.
                List<string[]> resultSet = Global.Get().PopulateFromReport(groupTable.TableName);

                #region REG MEMBERS
                bool validRow;
                foreach (string[] arrRow in resultSet)
                {
                    validRow = false;
                    // Linear scan of ClassList for each row; a row counts only if some class's ID,
                    // as text, equals column 0 exactly.
                    foreach (Class c in Global.Get().ClassList)
                    {
                        if (c.ID.ToString() == arrRow[0])
                        {
                            validRow = true;
                            break;
                        }
                    }

                    if (validRow)
                    {
                        DataRow npRow = groupTable.NewRow();
                        // The default group id is the school reference plus the class id, e.g.
                        // "S1" and "42" give "S142". Each Reg whose GroupReference equals the
                        // current value swaps it for the school reference plus that Reg's own
                        // reference; later Regs are compared against the swapped value.
                        string baseGroupId = WelsaNo.School.Get().SchoolReference() + arrRow[0];
                        foreach (Reg r in Global.Get().RegList)
                        {
                            if (r.GroupReference == baseGroupId)
                            {
                                baseGroupId = WelsaNo.School.Get().SchoolReference() + r.Reference;
                            }
                        }

                        npRow["BaseGroupID"] = baseGroupId;

                        if (MISExtractor.Global.Get().Merge)
                        {
                            // Pupils without a merge id are skipped here, as in the year group
                            // loop above.
                            if (!Global.Get().PupilMergeIds.ContainsKey(arrRow[1]))
                            {
                                continue;
                            }
                            pupilID = Global.Get().PupilMergeIds[arrRow[1]].ToString();
                        }
                        else
                        {
                            pupilID = WelsaNo.School.Get().SchoolReference() + arrRow[1];
                        }

                        npRow["Ref"] =  pupilID;
                        // The report dates are copied as given, without the US-format conversion
                        // applied to the year-group rows.
                        npRow["Start"] = arrRow[2];
                        npRow["End"] = arrRow[3];
                        
                        WriteRowToXML(npRow);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure ends the whole group: the error is logged and ExtractFailed is
                // called, and rows already written remain.
                WriteToLog(ex);
                ExtractFailed();
            }
            WriteConsoleEnd();
        }

        /// <summary>
        /// Passes the report rows to RunReportTest with columnsCount, then counts rows whose column
        /// 0 matches a class in ClassList. A row that throws is logged and not counted, and
        /// year-group memberships are never counted.
        /// </summary>
        public override int RunTest()
        {
            List<string[]> resultSet = Global.Get().PopulateFromReport(groupTable.TableName);
            Global.Get().RunReportTest(columnsCount, resultSet, simsPermissions);
            int total = 0;
            bool validRow;
            foreach (string[] arrRow in resultSet)
            {
                try
                {
                    validRow = false;
                    foreach (Class c in Global.Get().ClassList)
                    {
                        if (c.ID.ToString() == arrRow[0])
                        {
                            validRow = true;
                            break;
                        }
                    }

                    if (validRow)
                    {
                        total++;
                    }
                }
                catch (Exception ex)
                {
                    WriteToLog(ex);
                }
            }

            return total;
        }

        /// <summary>
        /// Gives the same count as RunTest, written to the debug output; if reading the report
        /// fails, the error is written first and the total stays 0.
        /// </summary>
        protected override void RunDebug(bool full)
        {
            WriteToDebug("Extracting Members: Reports");
            int total = 0;
            try
            {
                List<string[]> resultSet = Global.Get().PopulateFromReport(groupTable.TableName);
                Global.Get().RunReportTest(columnsCount, resultSet, simsPermissions);
                bool validRow;
                foreach (string[] arrRow in resultSet)
                {
                    try
                    {
                        validRow = false;
                        foreach (Class c in Global.Get().ClassList)
                        {
                            if (c.ID.ToString() == arrRow[0])
                            {
                                validRow = true;
                                break;
                            }
                        }

                        if (validRow)
                        {
                            total++;
                        }
                    }
                    catch (Exception ex)
                    {
                        WriteToLog(ex);
                        continue;
                    }
                }
            }
            catch (Exception e)
            {
                WriteToDebug("ERROR::" + e.Message);
            }
            WriteToDebug("Total: " + total);
        }

        protected override void PreRequirements(string[] args)
        {
            
        }

        protected override void PostRequirements(string[] args)
        {
            
        }
    }
}
