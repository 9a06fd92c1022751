/*
 * Exports individual occurrences of timetable periods, read from
 * Timetables.Get().PeriodInstances(). Only instances whose period id is in PeriodEventsList are
 * kept, so SIMSPeriodEvents must have run first in the same process, or nothing passes. GetValues
 * filters the instances and tags each kept one with its school-prefixed period id. RunLive writes
 * rows from the result, while RunTest and RunDebug only count it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MISExtractor.Groups;
using WelsaNo;
using System.Data;
using LanvaRa.Timetable;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSPeriodInstances : MISPeriodInstances
    {
        public SIMSPeriodInstances()
            : base()
        {
            
        }

        public override void RunLive()
        {
            WriteConsoleStart();

            try
            {
                List<PeriodInstance> resultSet = GetValues();

                foreach (PeriodInstance p in resultSet)
                {
                    DataRow nRow = groupTable.NewRow();
                    nRow["PeriodInstance_ID"] = p.Reference;
                    // EventDescription was set in GetValues to the school-prefixed period id, and
                    // that is what the Period_ID column takes.
                    nRow["Period_ID"] = p.EventDescription;
                    // Seconds are always written as 00, so a start of 09:15:42 is written as
                    // 09:15:00.
                    nRow["StartDate"] = p.StartTime.ToString("dd/MM/yyyy HH:mm:00");
                    nRow["EndDate"] = p.EndTime.ToString("dd/MM/yyyy HH:mm:00");

                    WriteRowToXML(nRow);
                }
            }
            catch(Exception ex)
            {
                WriteToLog(ex);
                ExtractFailed();
            }
            
            WriteConsoleEnd();
        }

        public List<PeriodInstance> GetValues()
        {
            List<PeriodInstance> simsPeriodInstances = Timetables.Get().PeriodInstances();
            List<PeriodInstance> validPeriodInstances = new List<PeriodInstance>();
            // Contains on this list is a linear search, so each instance scans every period id.
            List<string> validPeriods = new List<string>();
            foreach (Classes.PeriodEvent pe in Global.Get().PeriodEventsList)
            {
                validPeriods.Add(pe.ID);
            }

            bool validRow;
            foreach (PeriodInstance p in simsPeriodInstances)
            {
                validRow = false;
                if (validPeriods.Contains(p.PeriodId))
                {
                    p.EventDescription = WelsaNo.School.Get().SchoolReference() + p.PeriodId;
                    validRow = true;

                    if (MISExtractor.Global.Get().IsDebug)
                    {
                        WriteToDebugOnly(p.ID + ": " + p.Period + " " + p.StartTime.ToString() + " " + p.EndTime.ToString() + " :: IsValid: " + validRow);
                    }

                    if (validRow)
                    {
                        validPeriodInstances.Add(p);
                    }
                }
            }

            return validPeriodInstances;
        }

        public override int RunTest()
        {
            // Counts without writing rows; unlike the report-based groups, there is no
            // RunReportTest call.
            return GetValues().Count;
        }

        protected override void RunDebug(bool full)
        {
            WriteToDebug("Extracting Period Instances: Business Objects");
            List<PeriodInstance> resultSet = new List<PeriodInstance>();
            try
            {
                resultSet = GetValues();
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
