/*
 * Writes non-teaching staff to the group's output, leaving out anyone whose Reference matches a
 * teacher in the shared TeachersList. That filter only works once TeachersList has been filled,
 * which SIMSTeachers does in RunLive, RunTest and RunDebug. In merge mode the written reference is
 * the school reference plus NINumber and the staff Id is recorded in TeacherMergeIds; otherwise
 * the MIS Reference is used. Each written Ref is added to EmployeesList for later groups. RunTest
 * counts the filtered staff, and RunDebug logs each person with the filter outcome.
 */
using System;
using System.Collections.Generic;
using MISExtractor;
using MISExtractor.Groups;
using LanvaRa.Contacts;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSStaff : MISStaff
    {
        public override void RunLive()
        {
            this.WriteConsoleStart();
            // Declared outside the loop, but one of the two branches below sets it for each person
            // before it is used.
            string staffReference = string.Empty;
            // One try wraps the whole loop, so any exception stops all later staff rows and marks
            // the extract failed. Rows written before the exception stay written.
            try
            {
                List<NoneTeachingStaff> others = Employees.Get().NoneTeachingStaff();
                foreach (NoneTeachingStaff other in others)
                {
                    bool writeRow = true;
                    // This is a linear scan of every teacher for each staff member, comparing
                    // Reference values for equality.
                    foreach (TeachingStaff t in Global.Get().TeachersList)
                    {
                        if (other.Reference == t.Reference)
                        {
                            writeRow = false;
                            break;
                        }
                    }
                    if (writeRow)
                    {
                        if (MISExtractor.Global.Get().Merge)
                        {
                            // The merge map is keyed by the staff id, as teachers are, and maps to
                            // the staff reference below. A duplicate id makes Add throw, and the
                            // catch below then ends the whole extract.
                            Global.Get().TeacherMergeIds.Add(other.Id, WelsaNo.School.Get().SchoolReference() + other.NINumber);

                            // This is the same form SIMSTeachers uses for Ref in merge mode, so a
                            // person builds the same key in either group.
                            staffReference = WelsaNo.School.Get().SchoolReference() + other.NINumber;
                        }
                        else
                        {
                            staffReference = other.Reference;
                        }


                        System.Data.DataRow row = this.groupTable.NewRow();
                        // Ref and Person_Id get the same value here. Teachers instead always write
                        // the MIS Reference as PersonID.
                        row["Ref"] = staffReference;
                        row["Person_Id"] = staffReference;
                        row["Forename"] = other.Forename;
                        // The legal surname goes to Surname and the plain Surname goes to
                        // ChosenSurname, the same mapping SIMSTeachers uses.
                        row["Surname"] = other.LegalSurname;
                        row["ChosenForename"] = other.ChosenName;
                        row["ChosenSurname"] = other.Surname;
                        row["StaffCode"] = other.StaffCode;
                        row["Title"] = other.Title;
                        // The reference is recorded in EmployeesList before the row is written, so
                        // a person whose write throws is still listed.
                        Global.Get().EmployeesList.Add(row["Ref"].ToString());
                        this.WriteRowToXML(row);
                    }
                }

            }
            catch (Exception ex)
            {
                this.WriteToLog(ex);
                // The failure is logged first and then reported through ExtractFailed.
                this.ExtractFailed();
            }
            this.WriteConsoleEnd();
        }

        public override int RunTest()
        {
            List<NoneTeachingStaff> others = Employees.Get().NoneTeachingStaff();
            List<NoneTeachingStaff> finalOthers = new List<NoneTeachingStaff>();
            foreach (NoneTeachingStaff other in others)
            {
                // Here the try is per person and the catch is empty, so a person whose check
                // throws is simply left out of the count.
                try
                {
                    bool writeRow = true;
                    foreach (TeachingStaff t in Global.Get().TeachersList)
                    {
                        if (other.Reference == t.Reference)
                        {
                            writeRow = false;
                            break;
                        }
                    }
                    if (writeRow)
                    {
                        finalOthers.Add(other);
                    }
                }
                catch { }
            }
            // The returned count is for the staff left once teachers are filtered out.
            return finalOthers.Count;
        }

        protected override void RunDebug(bool full)
        {
            this.WriteToDebug("Extracting Staff: Business Objects");
            try
            {
                this.WriteToDebug("Extracting Teachers...");
                List<NoneTeachingStaff> allStaff = Employees.Get().NoneTeachingStaff();
                this.WriteToDebug("Total Teachers: " + allStaff.Count.ToString());
                this.WriteToDebug("Extracting All Current Staff...");

                List<NoneTeachingStaff> others = new List<NoneTeachingStaff>();
                foreach (NoneTeachingStaff s in allStaff)
                {
                    bool writeRow = true;
                    foreach (TeachingStaff t in Global.Get().TeachersList)
                    {
                        if (s.Reference == t.Reference)
                        {
                            writeRow = false;
                            break;
                        }
                    }
                    // With full set, every person is logged with their Id, names and whether they
                    // pass the teacher filter, including those filtered out.
                    if (full)
                    {
                        this.WriteToDebugOnly(s.Id + ": " + s.Surname + ", " + s.Forename + " :: None Teacher: " + writeRow.ToString());
                    }
                    if (writeRow)
                    {
                        others.Add(s);
                    }
                }



            }
            catch (Exception ex)
            {
                this.WriteToDebug("ERROR::" + ex.Message);
            }
            // This calls NoneTeachingStaff again, so the total printed is the unfiltered list
            // size, not others.Count.
            this.WriteToDebug("Total None Teaching Staff: " + Employees.Get().NoneTeachingStaff().Count.ToString());
        }

        protected override void PreRequirements(string[] args)
        {

        }

        protected override void PostRequirements(string[] args)
        {

        }
    }
}
