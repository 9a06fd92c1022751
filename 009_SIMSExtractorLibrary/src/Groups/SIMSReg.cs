/*
 * Exports registration groups from a report, writing one row per group and recording each group in
 * RegList, which SIMSMembers later uses to map class ids to registration references. When column 3
 * is set, the group's tutor becomes Lecturer1, looked up in TeacherMergeIds in merge mode or given
 * the school reference prefix otherwise. Any failure outside the tutor lookup stops the whole
 * group and calls ExtractFailed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MISExtractor.Groups;
using WelsaNo;
using SIMSExtractorLibrary.Classes;
using System.Data;
using SIMSExtractorLibrary.SIMSExceptions;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSReg : MISReg
    {
        /// <summary>
        /// Columns read: 0 group id, 1 name, 2 code, 3 tutor id, which may be empty.
        /// </summary>
        private int columnsCount = 4;
        private SIMSPermissions simsPermissions;

        public SIMSReg()
            : base()
        {
        }

        public override void RunLive()
        {
            WriteConsoleStart();

            // Shared across rows, but only read after it has been set for the current row.
            string teacherID = string.Empty;

            try
            {
                List<string[]> resultSet = Global.Get().PopulateFromReport(groupTable.TableName);

                foreach (string[] arrRow in resultSet)
                {
                    DataRow nRow = groupTable.NewRow();
                    nRow["Class_Group_ID"] = WelsaNo.School.Get().SchoolReference() + arrRow[0];
                    nRow["Class_Group_Name"] = arrRow[1];
                    nRow["Class_Group_Code"] = arrRow[2];

                    Reg r = new Reg();
                    // RegList keeps the raw id without the school prefix, while the XML row uses
                    // the prefixed id.
                    r.Reference = arrRow[0];
                    r.Name = arrRow[1];
                    r.Code = arrRow[2];
                    Global.Get().RegList.Add(r);
                    // An empty tutor column leaves Lecturer1 unset.
                    if (arrRow[3].Length > 0)
                    {
                        if (MISExtractor.Global.Get().Merge)
                        {
                            try
                            {
                                // A non-numeric tutor id, or any exception from the lookup, falls
                                // into the catch and gives an empty Lecturer1 instead of failing
                                // the group.
                                teacherID = Global.Get().TeacherMergeIds[int.Parse(arrRow[3])].ToString();
                            }
                            catch
                            {
                                teacherID = "";
                            }
                        }
                        else
                        {
                            teacherID = WelsaNo.School.Get().SchoolReference() + arrRow[3];
                        }

                        nRow["Lecturer1"] = teacherID;
                    }
                    WriteRowToXML(nRow);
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
        /// Counts the report rows after the column check, without adding anything to RegList.
        /// </summary>
        public override int RunTest()
        {
            List<string[]> resultSet = Global.Get().PopulateFromReport(groupTable.TableName);
            Global.Get().RunReportTest(columnsCount, resultSet, simsPermissions);
            return resultSet.Count;
        }

        protected override void RunDebug(bool full)
        {
            WriteToDebug("Extracting Reg: Report");
            List<string[]> resultSet = new List<string[]>();
            try
            {
                resultSet = Global.Get().PopulateFromReport(groupTable.TableName);
                Global.Get().RunReportTest(columnsCount, resultSet, simsPermissions);
            }
            catch (Exception e)
            {
                WriteToDebug("ERROR::" + e.Message);
            }
            WriteToDebug("Total: " + resultSet.Count);
        }

        protected override void PreRequirements(string[] args)
        {
           
        }

        protected override void PostRequirements(string[] args)
        {
            
        }
    }
}
