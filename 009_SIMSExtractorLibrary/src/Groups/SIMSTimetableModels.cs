/*
 * Builds the list of timetable models that are current on today's date and writes each one as a
 * row. GetValues reads the report and replaces unparseable start or end dates with the academic
 * year start or finish. It rewrites both date columns as DateTime strings and keeps only models
 * whose range includes now and whose ID is not already in the shared TimetablesList. Accepted
 * models are appended to TimetablesList. A later GetValues call in the same process therefore
 * treats them as duplicates and returns none of them again. RunLive, RunTest and RunDebug all go
 * through GetValues.
 */
using System;
using System.Collections.Generic;
using MISExtractor;
using MISExtractor.Groups;
using LanvaRa;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSTimetableModels : MISTimetableModels
    {
        private int columnsCount = 4;

        private SIMSExceptions.SIMSPermissions simsPermissions;

        public override void RunLive()
        {
            this.WriteConsoleStart();
            try
            {
                // RunLive writes only what GetValues returns: current models not seen before in
                // this process.
                foreach (string[] values in this.GetValues())
                {
                    System.Data.DataRow row = this.groupTable.NewRow();
                    row["ID"] = WelsaNo.School.Get().SchoolReference() + values[0];
                    row["Name"] = values[1];
                    // These are the strings GetValues put back into the row, in
                    // DateTime.ToString()'s default format.
                    row["StartDate"] = values[2];
                    row["EndDate"] = values[3];
                    this.WriteRowToXML(row);
                }
            }
            catch (Exception ex)
            {
                this.WriteToLog(ex);
            }
            this.WriteConsoleEnd();
        }

        public List<string[]> GetValues()
        {
            List<string[]> values = Global.Get().PopulateFromReport(this.groupTable.TableName);
            List<string[]> outValues = new List<string[]>();
            foreach (string[] val in values)
            {
                // Errors are caught per row, so a failing row is logged and the loop continues
                // with the next model.
                try
                {
                    DateTime startDate = DateTime.MinValue;
                    DateTime endDate = DateTime.MaxValue;
                    // The initial values above are overwritten by TryParse's out argument either
                    // way. For example, an empty start column fails to parse and falls back to
                    // AcademicYearStart.
                    if (!DateTime.TryParse(val[2], out startDate))
                    {
                        startDate = WelsaNo.School.Get().AcademicYearStart();
                    }
                    if (!DateTime.TryParse(val[3], out endDate))
                    {
                        endDate = WelsaNo.School.Get().AcademicYearFinish();
                    }

                    // The report's own arrays are changed in place, so the rewritten dates are
                    // also what Timetable and the output rows see.
                    val[2] = startDate.ToString();
                    val[3] = endDate.ToString();

                    // regardless also need to do for period instances
                    if (endDate >= DateTime.Now && (startDate <= DateTime.Now))
                    {
                        // make sure we dont add it if we already have one.
                        bool foundDupe = false;
                        // Duplicate check by ID against every timetable already held, comparing as
                        // strings.
                        foreach (global::SIMSExtractorLibrary.Classes.Timetable tt in Global.Get().TimetablesList)
                        {
                            if (val[0] == tt.ID.ToString())
                            {
                                foundDupe = true;
                                break;
                            }
                        }
                        // A duplicate leaves the loop iteration here, before the debug output
                        // below.
                        if (foundDupe) continue;
                        outValues.Add(val);
                        // The Timetable is built from the already-normalised values, so it gets
                        // the fallback dates.
                        Global.Get().TimetablesList.Add(new global::SIMSExtractorLibrary.Classes.Timetable(val));
                    }
                    // In debug mode every row not skipped as a duplicate is logged, including
                    // models outside the date range.
                    if (MISExtractor.Global.Get().IsDebug)
                    {
                        this.WriteToDebug("ID: " + val[0], false);
                        this.WriteToDebug("Model Name: " + val[1], false);
                        this.WriteToDebug("Start Date: " + val[2], false);
                        this.WriteToDebug("End Date: " + val[3], true);
                    }
                }
                catch (Exception ex)
                {
                    this.WriteToLog(ex);
                }
            }
            return outValues;
        }

        public override int RunTest()
        {
            // Counting goes through GetValues, so this also appends the current models to
            // TimetablesList.
            return this.GetValues().Count;
        }

        protected override void RunDebug(bool full)
        {
            this.WriteToDebug("Extracting Timetable Models: Report");
            List<string[]> models = new List<string[]>();
            try
            {
                models = this.GetValues();
            }
            catch (Exception ex)
            {
                this.WriteToDebug("ERROR::" + ex.Message);
            }
            // If GetValues throws, models is still empty, so the total printed is 0.
            this.WriteToDebug("Total: " + models.Count.ToString());
        }

        protected override void PreRequirements(string[] args)
        {

        }

        protected override void PostRequirements(string[] args)
        {

        }
    }
}
