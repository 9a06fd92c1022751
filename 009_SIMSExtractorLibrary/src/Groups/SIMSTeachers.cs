/*
 * Writes one row per teaching staff member and fills shared lists that later groups read.
 * TeachersList is the filter SIMSStaff uses to leave teachers out, EmployeesList gathers every
 * written Ref, and in merge mode TeacherMergeIds records each teacher's Id. Ref is the school
 * reference plus NINumber in merge mode and the MIS Reference otherwise, while PersonID is always
 * the MIS Reference. RunTest and RunDebug replace TeachersList with a freshly fetched list instead
 * of appending, so they also leave it ready for SIMSStaff.
 */
using System;
using System.Collections.Generic;
using MISExtractor;
using MISExtractor.Groups;
using LanvaRa.Contacts;


namespace SIMSExtractorLibrary.Groups
{
    public class SIMSTeachers : MISTeachers
    {
        public override void RunLive()
        {
            this.WriteConsoleStart();
            // Set in one of the two branches below for every teacher before the row uses it.
            string staffReference = string.Empty;
            // One try spans the loop, so an exception stops the remaining teachers and calls
            // ExtractFailed. Teachers already handled stay in the shared lists.
            try
            {
                List<TeachingStaff> teachers = Employees.Get().TeachingStaff();
                foreach (TeachingStaff t in teachers)
                {
                    if (MISExtractor.Global.Get().Merge)
                    {
                        // This uses the same map and value form as SIMSStaff, so teachers and
                        // other staff share one merge lookup.
                        Global.Get().TeacherMergeIds.Add(t.Id, WelsaNo.School.Get().SchoolReference() + t.NINumber);
                        staffReference = WelsaNo.School.Get().SchoolReference() + t.NINumber;
                    }
                    else
                    {
                        staffReference = t.Reference;
                    }

                    
                    System.Data.DataRow row = this.groupTable.NewRow();
                    row["Ref"] = staffReference;
                    // PersonID keeps the MIS reference even in merge mode, when Ref has been
                    // replaced.
                    row["PersonID"] = t.Reference;
                    row["StaffCode"] = t.StaffCode;
                    row["Forename"] = t.Forename;
                    row["ChosenForename"] = t.ChosenName;
                    row["Surname"] = t.LegalSurname;
                    row["Gender"] = t.Gender;
                    // Day and month are two digits each; for example, the fifth of March becomes
                    // "05/03/" followed by the four-digit year.
                    row["DOB"] = t.DateOfBirth.ToString("dd/MM/yyyy");
                    row["Title"] = t.Title;
                    row["ChosenSurname"] = t.Surname;
                    this.WriteRowToXML(row);
                    // Added after the row is written. SIMSStaff compares staff against this list
                    // by Reference.
                    Global.Get().TeachersList.Add(t);

                    // Then we need all the staff members too! as they can be resonsible or courses
                    // or even invigilators
                    Global.Get().EmployeesList.Add(row["Ref"].ToString());
                }
            }
            catch (Exception ex)
            {
                this.WriteToLog(ex);
                this.ExtractFailed();
            }
            this.WriteConsoleEnd();
        }

        public override int RunTest()
        {
            // Replaces any earlier contents with the full teaching staff list, so this count is
            // the list size.
            Global.Get().TeachersList = Employees.Get().TeachingStaff();
            return Global.Get().TeachersList.Count;
        }

        protected override void RunDebug(bool full)
        {
            this.WriteToDebug("Extracting Teachers: Business Objects");
            try
            {
                this.WriteToDebug("Extracting Teachers...");
                Global.Get().TeachersList = Employees.Get().TeachingStaff();
                // Only numbers the debug lines; it is reset to 0 before the all-staff pass below.
                int staffCount = 0;
                foreach (TeachingStaff t in Global.Get().TeachersList)
                {
                    // Prints one dot per teacher to the console as a progress marker.
                    System.Console.Write(".");
                    this.WriteToDebugOnly(staffCount + ":: " + t.Id + ": " + t.Surname + ", " + t.Forename);
                    
                    staffCount++;
                }
                this.WriteToDebug("Extracting Teachers Complete");
                this.WriteToDebug("Total Teachers: " + Global.Get().TeachersList.Count.ToString());

                staffCount = 0;
                this.WriteToDebug("Extracting all Staff...");
                {
                    // All staff are fetched here only to be counted and, with full set, listed;
                    // nothing is added to the shared lists.
                    List<TeachingStaff> allStaff = Employees.Get().AllStaff();
                    foreach (TeachingStaff t in allStaff)
                    {
                        System.Console.Write(".");
                        if (full)
                        {
                            this.WriteToDebugOnly(staffCount + ":: " + t.Id + ": " + t.Surname + ", " + t.Forename);
                        }
                        staffCount++;
                    }
                    this.WriteToDebug("Extracting all Staff Complete");
                    this.WriteToDebug("Total Staff: " + allStaff.Count);
                }
            }
            catch (Exception ex)
            {
                this.WriteToDebug("ERROR::" + ex.Message);
            }
        }

        protected override void PreRequirements(string[] args)
        {

        }

        protected override void PostRequirements(string[] args)
        {

        }
    }
}
