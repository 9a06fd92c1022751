/*
 * Extracts lesson and registration attendance marks for the pupils in the shared PupilsList and
 * writes each mark as an XML row. Both classes share one shape: RunLive() picks a date window from
 * the historical settings and passes it to RunLive(from, to). That method splits pupils into 26
 * surname batches, calls the attendance API per batch, maps each pupil id through PupilMergeIds
 * when merging is on, and writes the rows. In historical runs the output is posted after every
 * 50,001 rows and the info and version groups run again. RunTest queries one pupil over the last
 * day.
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
using LanvaRa.Attendance;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSAttendanceLessons : MISAttendanceLesson
    {
        /// <summary>
        /// Walks the same surname batches as RunLive but asks only for the window from now to now,
        /// and only resolves each mark's pupil id while printing progress. It prints s for each
        /// batched pupil, a dot for each resolved mark and x when resolution throws. It does not
        /// call WriteConsoleStart.
        /// </summary>
        public override void RunLiveUpdater()
        {
            // ############ START ################

            try
            {
                // extraction could take too long, split it per letter and per historical time
                List<Pupil> lettered = new List<Pupil>();

                char first = Char.Parse("A");
                char end = Char.Parse("Z");

                // Letters run A to Z inclusive, which is 26 batches. Since every pupil lands in
                // exactly one batch, each pupil is sent to the API once per run.
                for (char letter = first; letter <= end; letter++)
                {
                    lettered.Clear();
                    //Process Pupils
                    Console.Write(letter.ToString());
                    foreach (Pupil value in Global.Get().PupilsList)
                    {
                        // Pupils whose surname is empty or starts with anything other than A to Z
                        // are fetched with the Z batch.
                        char initial = String.IsNullOrEmpty(value.LegalSurname) ? end : value.LegalSurname.ToUpper()[0];
                        // Examples: "o'Brien" upper-cases to O and joins batch O. "Ümit" gives Ü,
                        // which sorts above Z, and "1st" gives a digit below A, so both join batch
                        // Z.
                        if (letter == initial || (letter == end && (initial < first || initial > end)))
                        {
                            Console.Write("s");
                            lettered.Add(value);
                        }
                    }

                    foreach (AttendanceLesson classAbsence in Pupils.Get().GetLessonAttendance(DateTime.Now, DateTime.Now, lettered))
                    {
                        try
                        {
                            string pupilID;
                            if (MISExtractor.Global.Get().Merge)
                            {
                                // If the lookup throws, the catch below prints x and the batch
                                // goes on with the next mark.
                                pupilID = Global.Get().PupilMergeIds[classAbsence.PupilId].ToString();
                            }
                            else
                            {
                                pupilID = classAbsence.PupilReference;
                            }
                            Console.Write(".");
                        }
                        catch (Exception)
                        {
                            Console.Write("x");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure outside the per-mark catch, such as the API call for a batch, stops
                // all remaining letters and flags the whole extract as failed.
                MISExtractor.Global.Get().ExtractIsSuccess = false;
                base.WriteToLog(ex);
            }

            // ############ END ################
            base.WriteConsoleEnd();
        }

        public override void RunLive()
        {
            // Picks the window for RunLive(from, to). Outside historical mode it is the last 14
            // days up to now.
            bool updatingExtraction = false;

            DateTime oldestDate;
            DateTime earliestDate;

            DateTime now = DateTime.Now;

            oldestDate = now.AddDays(-14);
            earliestDate = DateTime.Now;

            if (MISExtractor.Global.Get().IsHistoricalAttendance)
            {
                // When the To setting is later than Start, the next chunk reaches 60 days back
                // from From: ToNew = From and FromNew = From − 60 days. That chunk is extracted,
                // so a From on day 200 of the year gives days 140 to 200. Both New values are
                // stored on the shared Global object.
                if (MISExtractor.Global.Get().AttendanceLesTo > MISExtractor.Global.Get().AttendanceLesStart)
                {
                    MISExtractor.Global.Get().AttendanceLesToNew = MISExtractor.Global.Get().AttendanceLesFrom;
                    MISExtractor.Global.Get().AttendanceLesFromNew = MISExtractor.Global.Get().AttendanceLesFrom.AddDays(-60);
                    oldestDate = MISExtractor.Global.Get().AttendanceLesFromNew;
                    earliestDate = MISExtractor.Global.Get().AttendanceLesToNew;
                    updatingExtraction = true;
                }
                else
                {
                    // Otherwise ToNew and FromNew simply take From and To, and the extraction
                    // falls back to the normal last-14-days window.
                    MISExtractor.Global.Get().AttendanceLesToNew = MISExtractor.Global.Get().AttendanceLesFrom;
                    MISExtractor.Global.Get().AttendanceLesFromNew = MISExtractor.Global.Get().AttendanceLesTo;
                    oldestDate = System.DateTime.Now.AddDays(-14);
                    earliestDate = System.DateTime.Now;
                    updatingExtraction = true;
                }
            }
            else
            {
                updatingExtraction = true;
            }

            if (updatingExtraction)
                RunLive(oldestDate, earliestDate);
        }

        /// <summary>
        /// oldestDate is the start and earliestDate the end of the window passed to
        /// GetLessonAttendance for every batch.
        /// </summary>
        public override void RunLive(System.DateTime oldestDate, System.DateTime earliestDate)
        {
            base.WriteConsoleStart();

            // ############ START ################
            string pupilID = string.Empty;
            try
            {
                // extraction could take too long, split it per letter and per historical time
                List<Pupil> lettered = new List<Pupil>();
                char first = Char.Parse("A");
                char end = Char.Parse("Z");


                // Counts rows written since the last post, across all letters, not per batch.
                int counter = 0;

                for (char letter = first; letter <= end; letter++)
                {
                    lettered.Clear();
                    //Process Pupils
                    Console.Write(letter.ToString());
                    foreach (Pupil value in Global.Get().PupilsList)
                    {
                        // Surnames that are empty or do not start with A to Z go with the Z batch.
                        char initial = String.IsNullOrEmpty(value.LegalSurname) ? end : value.LegalSurname.ToUpper()[0];
                        if (letter == initial || (letter == end && (initial < first || initial > end)))
                        {
                            Console.Write("s");
                            lettered.Add(value);
                        }
                    }

                    foreach (AttendanceLesson classAbsence in Pupils.Get().GetLessonAttendance(oldestDate, earliestDate, lettered))
                    {
                        try
                        {
                            if (MISExtractor.Global.Get().Merge)
                            {
                                // The merge map is keyed by the string form of PupilId. A pupil
                                // missing from it throws, and the catch below drops the mark with
                                // an x. Without merging, PupilReference is written as is.
                                pupilID = Global.Get().PupilMergeIds[classAbsence.PupilId.ToString()].ToString();
                            }
                            else
                            {
                                pupilID = classAbsence.PupilReference;
                            }
                            DataRow row = groupTable.NewRow();

                            row["StudentID"] = pupilID;
                            row["ID"] = classAbsence.IdReference;
                            row["PeriodInstanceID"] = classAbsence.PeriodInstanceReference;
                            row["PeriodID"] = classAbsence.PeriodReference;
                            // The mark is written as its integer value.
                            row["Mark"] = ((Int32)classAbsence.Mark);

                            // Write the row to the XML file
                            base.WriteRowToXML(row);

                            Console.Write(".");

                            counter++;

                            // Only historical runs split the output. counter is checked after the
                            // increment, so PostFile runs after the 50,001st row. SIMSInfo and
                            // SIMSVersion then run again and counter restarts at 0.
                            if (MISExtractor.Global.Get().IsHistoricalAttendance && counter > 50000)
                            {
                                base.PostFile();
                                SIMSInfo i = new SIMSInfo();
                                i.RunLive();
                                SIMSVersion v = new SIMSVersion();
                                v.RunLive();
                                counter = 0;
                            }
                        }
                        catch
                        {
                            // Any failure for a single mark, including a failed merge lookup or
                            // row write, shows as x, and the next mark follows.
                            Console.Write("x");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures outside the per-mark catch end the remaining letters and mark the whole
                // extract as failed.
                MISExtractor.Global.Get().ExtractIsSuccess = false;
                base.WriteToLog(ex);
            }

            // ############ END ################

            base.WriteConsoleEnd();
        }

        /// <summary>
        /// Checks only the first pupil over the last day. It returns 0 when there are no pupils,
        /// and may also return 0 for a day without lessons. Exceptions reach the caller unhandled.
        /// </summary>
        public override int RunTest()
        {


            int output = 0;

            // ############ START ################
            DateTime oldestDate = DateTime.Now.AddDays(-1);
            DateTime earliestDate = DateTime.Now;

            List<Pupil> tempList;

            if (Global.Get().PupilsList.Count > 0)
            {
                tempList = new List<Pupil>();
                tempList.Add(Global.Get().PupilsList[0]);
                output = Pupils.Get().GetLessonAttendance(oldestDate, earliestDate, tempList).Count;
            }
            return output;

            // ############ END ################
        }

        /// <summary>
        /// No debug output for this group.
        /// </summary>
        protected override void RunDebug(bool full) { }

        protected override void PreRequirements(String[] args) { }

        protected override void PostRequirements(String[] args) { }
    }

    // ###################################################################
    // ###################################################################
    // ###################################################################
    public class SIMSAttendanceReg : MISAttendanceReg
    {
        /// <summary>
        /// Same window rules as the lesson RunLive, but driven by the AttendanceReg settings. The
        /// two groups therefore keep separate historical positions on Global.
        /// </summary>
        public override void RunLive()
        {
            bool updatingExtraction = false;

            DateTime oldestDate;
            DateTime earliestDate;

            DateTime now = DateTime.Now;

            oldestDate = now.AddDays(-14);
            earliestDate = DateTime.Now;

            if (MISExtractor.Global.Get().IsHistoricalAttendance)
            {
                if (MISExtractor.Global.Get().AttendanceRegTo > MISExtractor.Global.Get().AttendanceRegStart)
                {
                    MISExtractor.Global.Get().AttendanceRegToNew = MISExtractor.Global.Get().AttendanceRegFrom;
                    MISExtractor.Global.Get().AttendanceRegFromNew = MISExtractor.Global.Get().AttendanceRegFrom.AddDays(-60);
                    oldestDate = MISExtractor.Global.Get().AttendanceRegFromNew;
                    earliestDate = MISExtractor.Global.Get().AttendanceRegToNew;
                    updatingExtraction = true;
                }
                else
                {
                    MISExtractor.Global.Get().AttendanceRegToNew = MISExtractor.Global.Get().AttendanceRegFrom;
                    MISExtractor.Global.Get().AttendanceRegFromNew = MISExtractor.Global.Get().AttendanceRegTo;
                    oldestDate = System.DateTime.Now.AddDays(-14);
                    earliestDate = System.DateTime.Now;
                    updatingExtraction = true;
                }
            }
            else
            {
                updatingExtraction = true;
            }

            if (updatingExtraction)
                RunLive(oldestDate, earliestDate);
        }

        /// <summary>
        /// Same batching as the lesson version, but it calls GetRegistrationAttendance. Rows carry
        /// AMPM and the mark's date instead of period ids.
        /// </summary>
        public override void RunLive(System.DateTime oldestDate, System.DateTime earliestDate)
        {
            base.WriteConsoleStart();

            // ############ START ################
            string pupilID = string.Empty;
            try
            {
                int counter = 0;
                // extraction could take too long, split it per letter and per historical time
                List<Pupil> lettered = new List<Pupil>();
                char first = Char.Parse("A");
                char end = Char.Parse("Z");


                for (char letter = first; letter <= end; letter++)
                {
                    lettered.Clear();
                    //Process Pupils
                    Console.Write(letter.ToString());
                    foreach (Pupil value in Global.Get().PupilsList)
                    {
                        // Surnames that are empty or do not start with A to Z go with the Z batch.
                        char initial = String.IsNullOrEmpty(value.LegalSurname) ? end : value.LegalSurname.ToUpper()[0];
                        if (letter == initial || (letter == end && (initial < first || initial > end)))
                        {
                            Console.Write("s");
                            lettered.Add(value);
                        }
                    }

                    foreach (AttendanceReg classAbsence in Pupils.Get().GetRegistrationAttendance(oldestDate, earliestDate, lettered))
                    {
                        try
                        {
                            if (MISExtractor.Global.Get().Merge)
                            {
                                // The merge lookup uses the string form of PupilID. A missing
                                // pupil throws and the mark is skipped with an x.
                                pupilID = Global.Get().PupilMergeIds[classAbsence.PupilID.ToString()].ToString();
                            }
                            else
                            {
                                pupilID = classAbsence.PupilReference;
                            }
                            // Here the dot is printed before the row is built, so a dot followed
                            // by x means the row write failed.
                            Console.Write(".");
                            DataRow row = groupTable.NewRow();

                            row["StudentID"] = pupilID;
                            row["ID"] = classAbsence.IDReference;
                            row["AMPM"] = classAbsence.AMPM;
                            // Seconds are always written as 00: a mark stamped 09:41:27 becomes
                            // 09:41:00 after the day/month/year date.
                            row["Date"] = classAbsence.RegDate.ToString("dd/MM/yyyy HH:mm:00");
                            row["Mark"] = ((Int32)classAbsence.Mark);

                            // Write the row to the XML file
                            base.WriteRowToXML(row);
                            counter ++;

                            // Same 50,000-row split as for lessons, counted only within this call.
                            if (MISExtractor.Global.Get().IsHistoricalAttendance && counter > 50000)
                            {
                                base.PostFile();
                                SIMSInfo i = new SIMSInfo();
                                i.RunLive();
                                SIMSVersion v = new SIMSVersion();
                                v.RunLive();
                                counter = 0;
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.Write("x");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MISExtractor.Global.Get().ExtractIsSuccess = false;
                base.WriteToLog(ex);
            }

            // ############ END ################

            base.WriteConsoleEnd();
        }

        /// <summary>
        /// Same one-pupil, one-day probe as the lesson RunTest, using the registration call.
        /// </summary>
        public override int RunTest()
        {


            int output = 0;

            // ############ START ################
            DateTime oldestDate = DateTime.Now.AddDays(-1);
            DateTime earliestDate = DateTime.Now;

            List<Pupil> tempList;

            if (Global.Get().PupilsList.Count > 0)
            {
                tempList = new List<Pupil>();
                tempList.Add(Global.Get().PupilsList[0]);
                output = Pupils.Get().GetRegistrationAttendance(oldestDate, earliestDate, tempList).Count;
            }
            return output;

            // ############ END ################
        }

        protected override void RunDebug(bool full) { }

        protected override void PreRequirements(String[] args) { }

        protected override void PostRequirements(String[] args) { }
    }
}
