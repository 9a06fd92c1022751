/*
 * Reads template rows from a five-column report and writes Id, Name, Description, Module and,
 * where possible, group and subject links. The fourth column is linked as Group_Id only if it
 * equals the ID of a class in the shared ClassList. That class's non-zero SubjectID then supplies
 * Subject_Id. ClassList must already be filled, or every template ends up with an empty Group_Id.
 * Each template's raw id is also added to TemplateAspectIds.
 */
using System;
using System.Collections.Generic;
using MISExtractor;
using MISExtractor.Groups;
using LanvaRa;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSTemplates : MISTemplates
    {
        /// <summary>
        /// Column count passed to RunReportTest for the template report.
        /// </summary>
        private int columnsCount = 5;

        private SIMSExceptions.SIMSPermissions simsPermissions;

        public override void RunLive()
        {
            this.WriteConsoleStart();
            try
            {
                // One try covers the loop; an exception logs the error and skips the remaining
                // templates without calling ExtractFailed.
                List<string[]> templates = Global.Get().PopulateFromReport(this.groupTable.TableName);
                
                foreach (string[] values in templates)
                {
                    System.Data.DataRow row = this.groupTable.NewRow();
                    // The unprefixed id is recorded before any other column is read, so it is kept
                    // even if a later column access throws.
                    Global.Get().TemplateAspectIds.Add(values[0]);
                    row["Id"] = WelsaNo.School.Get().SchoolReference() + values[0];
                    row["Name"] = values[1];
                    row["Description"] = values[2];
                    bool gotGroup = false;
                    // An empty fourth column skips the class search, and Group_Id ends up as "".
                    if (values[3].Length > 0)
                    {
                        // need to make sure the group is valid! (imnporting)
                        // check class list
                        foreach (global::SIMSExtractorLibrary.Classes.Class c in Global.Get().ClassList)
                        {
                            // IDs are compared as strings, so "42" matches a class ID of 42 but
                            // "042" does not.
                            if (c.ID.ToString() == values[3])
                            {
                                // A matching class with SubjectID 0 still sets gotGroup, but
                                // Subject_Id is left unset.
                                if (c.SubjectID != 0)
                                {
                                    row["Subject_Id"] = WelsaNo.School.Get().SchoolReference() + c.SubjectID.ToString();
                                }
                                gotGroup = true;
                                break;
                            }
                        }
                    }

                    if (gotGroup)
                    {
                        row["Group_Id"] = WelsaNo.School.Get().SchoolReference() + values[3];
                    }
                    else
                    {
                        // An empty string is written when the column is blank or names no known
                        // class.
                        row["Group_Id"] = "";
                    }
                    row["Module"] = values[4];
                    this.WriteRowToXML(row);
                }

            }
            catch (Exception ex)
            {
                this.WriteToLog(ex);
            }
            this.WriteConsoleEnd();
        }

        public override int RunTest()
        {
            List<string[]> templates = Global.Get().PopulateFromReport(this.groupTable.TableName);
            Global.Get().RunReportTest(this.columnsCount, templates, this.simsPermissions);
            // This counts report rows, whatever their group links.
            return templates.Count;
        }

        protected override void RunDebug(bool full)
        {
            this.WriteToDebug("Extracting Templates: Report");
            List<string[]> templates = new List<string[]>();
            try
            {
                templates = Global.Get().PopulateFromReport(this.groupTable.TableName);
                Global.Get().RunReportTest(this.columnsCount, templates, this.simsPermissions);
            }
            catch (Exception ex)
            {
                this.WriteToDebug("ERROR::" + ex.Message);
            }
            // If the report call throws, templates is still the empty list, so the total printed
            // is 0.
            this.WriteToDebug("Total: " + templates.Count.ToString());
        }

        protected override void PreRequirements(string[] args)
        {

        }

        protected override void PostRequirements(string[] args)
        {

        }
    }
}
