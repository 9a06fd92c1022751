/*
 * Exports the timetable's lesson codes. RunLive reads them from Lessons.Get(), records each code's
 * mark and reference in Global's LessonCodesList, and writes one XML row per code. RunTest and
 * RunDebug read the same list but only count it, and leave the shared state alone. An exception in
 * the live loop is logged and the run ends normally, so codes already written stay in the output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MISExtractor.Groups;
using WelsaNo;
using SIMSExtractorLibrary.Classes;
using LanvaRa.Timetable;
using System.Data;
using SIMSExtractorLibrary.SIMSExceptions;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSLessonCodes : MISLessonCodes
    {
        public override void RunLive()
        {
            WriteConsoleStart();
            try
            {
                List<LanvaRa.Timetable.LessonCode> simsLessonCodes = Lessons.Get().GetLessonCodes();
                foreach (LanvaRa.Timetable.LessonCode l in simsLessonCodes)
                {
                    // The shared copy keeps Mark as its ToString text, while the XML row below
                    // stores the integer cast of the same value.
                    Classes.LessonCode lc = new Classes.LessonCode();
                    lc.Mark = l.Mark.ToString();
                    lc.Reference = l.Reference;
                    Global.Get().LessonCodesList.Add(lc);

                    DataRow nRow = groupTable.NewRow();
                    nRow["ID"] = l.Reference;
                    nRow["Description"] = l.Description;
                    nRow["Positive"] = l.Positive;
                    nRow["Mark"] = (int)l.Mark;
                    nRow["Type"] = "Code";
                    WriteRowToXML(nRow);    
                }
            }
            catch (Exception ex)
            { 
                // No ExtractFailed call follows here, so a failure is only logged and the group
                // still ends as usual.
                WriteToLog(ex);
            }
            WriteConsoleEnd();
        }

        /// <summary>
        /// Counts the codes without writing rows or adding to LessonCodesList; an exception from
        /// the read is not caught here and reaches the caller.
        /// </summary>
        public override int RunTest()
        {
            List<LanvaRa.Timetable.LessonCode> simsLessonCodes = Lessons.Get().GetLessonCodes();
            return simsLessonCodes.Count;
        }

        protected override void RunDebug(bool full)
        {
            WriteToDebug("Extracting Lesson Codes: ");
            try
            {
                List<LanvaRa.Timetable.LessonCode> simsLessonCodes = Lessons.Get().GetLessonCodes();

                WriteToDebug("Total: " + simsLessonCodes.Count);
            }
            catch (Exception ex)
            {
                WriteToDebug("ERROR::" + ex.Message);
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
