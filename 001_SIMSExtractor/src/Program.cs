/*
 * Reads the command line and runs one extraction job, falling back to a live run when no other job
 * is chosen. Arguments are handled in two steps. First the two ini-path options and their values
 * are taken out and stored in two global singletons, before the library object is created. Then,
 * if prerequisites pass, a cache pass and a dispatch pass walk the remaining arguments, and
 * settings pass to the library through MISExtractor.Global. Post requirements run at the end
 * whenever the library object exists, even after an exception.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SIMSExtractor
{
    class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {

            // Holds every argument except the two ini options and their values, in their original
            // order. The full attendance runs get this list as a whole.
            List<string> ArgsExcInis = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                // Options match regardless of case, but the value after an ini option is stored
                // exactly as given.
                switch (args[i].ToLower())
                {
                    case "-frogconfig":
                        {
                            // If the option is the last argument, the setting keeps its earlier
                            // value. The i++ then only moves past the end and the loop stops. For
                            // example, "-frogconfig a.ini -live" sets ConfigName to "a.ini" and
                            // leaves ["-live"].
                            if (i + 1 < args.Length)
                                MISExtractor.Global.Get().ConfigName = args[i + 1];
                            i++;
                            break;
                        }
                    case "-simsconnect":
                        {
                            if (i + 1 < args.Length)
                                SIMSExtractorLibrary.Global.Get().SimsConnectIni = args[i + 1];
                            i++;
                            break;
                        }
                    default:
                        {
                            ArgsExcInis.Add(args[i]);
                            break;
                        }
                }
            }
            // Declared outside the try so the post-requirements call after the catch can reach it.
            // It stays null if the constructor throws, and then post requirements are skipped.
            SIMSExtractorLibrary.SIMSExtractorLibrary MySIMSExtractorLibrary = null;
            try
            {
                /*
                ' Main entry point to program (normal)                
                '------------------------------------------------
                */
                MISExtractor.Global.Get().WriteToLog("Starting...");

                MySIMSExtractorLibrary = new SIMSExtractorLibrary.SIMSExtractorLibrary();

                // When prerequisites fail, no job runs, but "Finished" is still logged and post
                // requirements still run.
                if (MISExtractor.Global.Get().PreRequirementsSuccess == true)
                {
                    if (ArgsExcInis.Count > 0)
                    {
                        /* -C or -Cache check */
                        for (int i = 0; i < ArgsExcInis.Count; i++)
                        {
                            // A separate first pass sets CacheData before any job starts, wherever
                            // the cache option sits. So "-pupilphotos -c" still caches.
                            switch (ArgsExcInis[i].ToLower())
                            {
                                case "-c":
                                case "-cache":
                                    {
                                        MISExtractor.Global.Get().CacheData = true;
                                        break;
                                    }
                            }

                        }

                        // True while the previous argument was "-year", so the next argument is
                        // read as its value.
                        bool isnextyear = false;
                        // Once a job has run, the loop stops at the top of the next pass, so later
                        // job options are ignored. For example, "-behaviour -reports" runs only
                        // RunBehaviour.
                        bool HasRun = false;

                        for (int i = 0; i < ArgsExcInis.Count; i++)
                        {
                            if (HasRun == true)
                                break;

                            switch (ArgsExcInis[i].ToLower())
                            {
                                // Does not set HasRun, so scanning goes on. With "-live" alone,
                                // RunLiveUpdater runs and then RunLive runs below.
                                case "-live":
                                    {
                                        MySIMSExtractorLibrary.RunLiveUpdater();
                                        break;
                                    }
                                case "-pupilphotos":
                                    {
                                        MySIMSExtractorLibrary.RunPupilPhotos();
                                        HasRun = true;
                                        break;
                                    }
                                case "-staffphotos":
                                    {
                                        MySIMSExtractorLibrary.RunStaffPhotos();
                                        HasRun = true;
                                        break;
                                    }
                                case "-attendance":
                                    {
                                        MySIMSExtractorLibrary.RunHistoricalAttendance();
                                        HasRun = true;
                                        break;
                                    }
                                case "-arfull":
                                    {
                                        // Gets the whole filtered list, not just this option, so
                                        // the routine can read further arguments from it.
                                        MySIMSExtractorLibrary.RunFullRegAttendance(ArgsExcInis);
                                        HasRun = true;
                                        break;
                                    }
                                case "-alfull":
                                    {
                                        MySIMSExtractorLibrary.RunFullLessonAttendance(ArgsExcInis);
                                        HasRun = true;
                                        break;
                                    }
                                // Runs register attendance first and then lesson attendance, with
                                // the same argument list.
                                case "-afull":
                                    {
                                        MySIMSExtractorLibrary.RunFullRegAttendance(ArgsExcInis);
                                        MySIMSExtractorLibrary.RunFullLessonAttendance(ArgsExcInis);
                                        HasRun = true;
                                        break;
                                    }
                                case "-behaviour":
                                    {
                                        MySIMSExtractorLibrary.RunBehaviour();
                                        HasRun = true;
                                        break;
                                    }
                                case "-debug":
                                    {
                                        MySIMSExtractorLibrary.RunDebug();
                                        HasRun = true;
                                        break;
                                    }
                                case "-debugfull":
                                    {
                                        MySIMSExtractorLibrary.RunDebug(true);
                                        HasRun = true;
                                        break;
                                    }
                                case "-reports":
                                    {
                                        MySIMSExtractorLibrary.RunReports();
                                        HasRun = true;
                                        break;
                                    }
                                // Sets the global flag first, then calls the same routine as
                                // "-attendance".
                                case "-fullhsx":
                                    {
                                        MISExtractor.Global.Get().IsFullHistoricalAttendance = true;
                                        MySIMSExtractorLibrary.RunHistoricalAttendance();
                                        HasRun = true;
                                        break;
                                    }
                                case "-results":
                                    {
                                        MySIMSExtractorLibrary.RunAssessment();
                                        HasRun = true;
                                        break;
                                    }
                                // Starts no job by itself; its value is taken on the next pass.
                                case "-year":
                                    {
                                        isnextyear = true;
                                        break;
                                    }
                                // Listed so they do nothing here; the cache option was handled in
                                // the first pass. Unknown arguments also fall through without
                                // effect.
                                case "-c":
                                case "-cache":
                                case "-normal":
                                    {
                                        break;
                                    }
                            }

                            // Once "-year" has been seen, YearLimit takes the argument that follows
                            // it; the flag is then cleared, so later switches leave it as it is.
                            if (isnextyear == true && ArgsExcInis[i].ToLower() != "-year")
                            {
                                // Stored in lower case. Because a job starts as soon as its option
                                // is seen, the year must come before it to apply. For "-year 2020
                                // -reports", "2020" matches no case, YearLimit becomes "2020", and
                                // then RunReports runs.
                                MISExtractor.Global.Get().YearLimit = ArgsExcInis[i].ToLower();
                                isnextyear = false;
                            }
                        }

                        // Reached when only settings, "-live" or unknown arguments were given. For
                        // example, "-c -year 2020" caches, sets the year and runs RunLive.
                        if (HasRun == false)
                        {
                            MySIMSExtractorLibrary.RunLive();
                        }
                    }
                    else
                    {
                        // With no arguments left after the ini options, the live run is the
                        // default.
                        MySIMSExtractorLibrary.RunLive();
                    }
                }

                // Logged after a job and also when prerequisites failed, but not when an exception
                // was thrown.
                MISExtractor.Global.Get().WriteToLog("Finished");

            }
            //*** An error must have happened, so log it
            catch (Exception except)
            {
                // An exception from the constructor or any job ends the work here. Control then
                // falls through to post requirements if the library object was created.
                MISExtractor.Global.Get().WriteToLog(except);
            }

            //*** Always run post requirements (not that important what the result is)
            if (MySIMSExtractorLibrary != null)
                MySIMSExtractorLibrary.RunPostRequirements();

        }
    }
}
