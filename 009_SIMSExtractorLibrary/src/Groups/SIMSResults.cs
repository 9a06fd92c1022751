/*
 * Fetches assessment results for every pupil and every aspect id in the shared AspectsList and
 * writes each as an XML row, so the aspect group has to fill that list first. Pupils can be
 * limited by year, student ids go through PupilMergeIds when merging, and output is posted every
 * 50,001 rows. RunTest samples the first pupil and first aspect. RunDebug instead counts rows of
 * the results report whose aspect is viewable.
 */
using System;
using System.Collections.Generic;
using MISExtractor;
using MISExtractor.Groups;
using System.Data.SqlClient;
using LanvaRa.Contacts;
using System.Data;
using LanvaRa;
using SIMSExtractorLibrary.SIMSExceptions;
using LanvaRa.Assessment;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSResults : MISResults
    {
        /// <summary>
        /// Expected column count for RunDebug's report check; RunDebug reads the aspect id from
        /// column 6.
        /// </summary>
        int columnsCount = 8;
        SIMSPermissions simsPermissions;

        public override void RunLive()
        {
            base.WriteConsoleStart();

            int aspectRef = 0;
            int count = 0;
            string studentId = string.Empty;

            // ############ START ################
            try
            {

                // API calls grow as pupils times aspects: 300 pupils and 20 aspects make 6,000
                // GetResults calls.
                foreach (Pupil pupil in Global.Get().PupilsList)
                {
                    // Pupils outside the year limit are skipped.
                    if (MISExtractor.Global.Get().YearLimit.Length > 0 && !pupil.Year.Contains(MISExtractor.Global.Get().YearLimit))
                    {
                        // The year test is a substring match, so a limit of "Year 1" also keeps
                        // "Year 10" and "Year 11". An empty limit keeps every pupil.
                        continue;
                    }
                    else
                    {
                        Console.Write("/");
                        foreach (String aspectId in Global.Get().AspectsList)
                        {
                            Console.Write("a");
                            // TryParse leaves aspectRef at 0 for a non-numeric id, so the check
                            // below skips such ids along with a literal 0.
                            Int32.TryParse(aspectId, out aspectRef);
                            if (aspectRef != 0)
                            {
                                //Populate the groupTable from API
                                List<LanvaRa.Assessment.Result> resultData = LanvaRa.Assessment.Results.GetResults(pupil.ID, aspectRef);


                                DataRow row;

                                foreach (LanvaRa.Assessment.Result value in resultData)
                                {
                                    row = groupTable.NewRow();

                                    row["Id"] = value.IDReference;
                                    row["Value"] = value.ResultValue;
                                    // Only the day is kept, formatted as day/month/year and
                                    // followed by a fixed 00:00:00.
                                    row["Date"] = value.ResultDate.ToString("dd/MM/yyyy") + " 00:00:00";
                                    row["AspectId"] = value.AspectReference;

                                    if (MISExtractor.Global.Get().Merge)
                                    {
                                        // With merging on, a pupil missing from PupilMergeIds was
                                        // not extracted, so the result is skipped.
                                        if (!Global.Get().PupilMergeIds.ContainsKey(value.StudentId.ToString()))
                                        {
                                            // This continue skips only the current result, not the
                                            // rest of the pupil or aspect.
                                            continue;
                                        }
                                        studentId = Global.Get().PupilMergeIds[value.StudentId.ToString()].ToString();
                                    }
                                    else
                                    {
                                        // Without merging, StudentRef is written as is.
                                        studentId = value.StudentRef;
                                    }
                                    row["StudentId"] = studentId;


                                    // Write the row to the XML file
                                    base.WriteRowToXML(row);

                                    count++;

                                    // Unlike attendance, the split happens on every run, not only
                                    // historical ones. count spans all pupils and aspects and
                                    // restarts at 0 after each post.
                                    if (count > 50000)
                                    {
                                        base.PostFile();
                                        SIMSInfo i = new SIMSInfo();
                                        i.RunLive();
                                        SIMSVersion v = new SIMSVersion();
                                        v.RunLive();
                                        count = 0;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // One failure stops all remaining pupils and aspects and marks the extract as
                // failed.
                base.WriteToLog(ex);
                base.ExtractFailed();
            }

            // ############ END ################
            base.WriteConsoleEnd();
        }

        public override int RunTest()
        {
            Int32 aspectRef;
            int output = 0;

            // Both lists must be non-empty, or 0 is returned without an API call. A non-numeric
            // first aspect id queries aspect 0.
            if (Global.Get().AspectsList.Count > 0 && Global.Get().PupilsList.Count > 0)
            {
                aspectRef = 0;
                Int32.TryParse(Global.Get().AspectsList[0], out aspectRef);

                //Populate the groupTable from a API
                output = LanvaRa.Assessment.Results.GetResults(Global.Get().PupilsList[0].ID, aspectRef).Count;
            }

            return output;
        }

        protected override void RunDebug(bool full)
        {
            base.WriteToDebug("Extracting Results: Report");

            int resultsCount = 0;

            // ################### debug start #######################
            try
            {
                // Unlike the other groups, this call passes true as the second argument, and the
                // total comes from report rows rather than from GetResults.
                List<String[]> reportData = Global.Get().PopulateFromReport(groupTable.TableName, true);
                Global.Get().RunReportTest(columnsCount, reportData, simsPermissions);
                List<String> viewableAspectsList = LanvaRa.Assessment.Aspects.GetViewableAspects(
                    MISExtractor.Global.Get().FrogServer, MISExtractor.Global.Get().BypassProxy);
                // filter aspects and count the Results
                foreach (String[] value in reportData)
                {
                    // A row counts only when its column 6 string exactly matches an entry in the
                    // viewable list.
                    if (viewableAspectsList.Contains(value[6]))
                        resultsCount++;
                }
            }
            catch (Exception ex)
            {
                base.WriteToDebug("ERROR::" + ex.Message);
            }
            // ################### debug end #######################
            base.WriteToDebug("Total: " + resultsCount);
        }

        protected override void PreRequirements(String[] args) { }

        protected override void PostRequirements(String[] args) { }
    }
}
