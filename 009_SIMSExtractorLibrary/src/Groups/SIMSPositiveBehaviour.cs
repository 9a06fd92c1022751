/*
 * Extracts positive behaviour events within the configured date window, one row per event. Each
 * row gets a composite behaviour id made of the school reference, event id, pupil id and a
 * trailing 1. It also gets a pupil reference from the merge map or the school prefix, an optional
 * staff reference, and Positive set to 1. After each successful write, the id and pupil are added
 * to the shared positive behaviour list. RunTest and RunDebug count the events in the same window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MISExtractor.Groups;
using LanvaRa;
using LanvaRa.Contacts;
using LanvaRa.Behaviour;
using SIMSExtractorLibrary;
using WelsaNo;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSPositiveBehaviour : MISBehaviour
    {
        public SIMSPositiveBehaviour()
        {
            GroupName = "Positive Behaviour";
        }

        #region Live and Tests

        public override void RunLive()
        {
            WriteConsoleStart();

            string reference = string.Empty;            
            string teacherRef = string.Empty;

            // Fetched outside the try block, so an exception from this call escapes without
            // ExtractFailed or WriteConsoleEnd.
            List<PositiveBehaviour> behaviours = LanvaRa.Global.Get().PositiveBehaviour(MISExtractor.Global.Get().PositiveBehaviourDateFrom(), MISExtractor.Global.Get().PositiveBehaviourDateTo());

            DataRow newRow = groupTable.NewRow();
            try
            {
                string behaviourID;

                foreach (PositiveBehaviour pb in behaviours)
                {
                    // Creates a fresh row for each event, replacing the one created before the
                    // loop.
                    newRow = groupTable.NewRow();

                    behaviourID = School.Get().SchoolReference() + pb.ID;

                    foreach (Classes.PositiveBehaviour behaviourRef in Global.Get().PositiveBehaviourList)
                    {
                        if (behaviourRef.BehaviourId == behaviourID)
                        {
                            break;
                        }
                    }

                    if (MISExtractor.Global.Get().Merge)
                    {
                        // A pupil missing from the merge map was not extracted, so the event is
                        // skipped.
                        if (!Global.Get().PupilMergeIds.ContainsKey(pb.PupilID.ToString()))
                        {
                            continue;
                        }
                        reference = Global.Get().PupilMergeIds[pb.PupilID.ToString()].ToString();
                    }
                    else
                    {
                        reference = School.Get().SchoolReference() + pb.PupilID;
                    }                    

                    newRow["StudentID"] = reference;                    
                    // The id that is written and stored joins the school reference and event id,
                    // the pupil id and "1" with "#". For example, reference "S", event 40 and
                    // pupil 7 give "S40#7#1". This replaces the plain id built above.
                    behaviourID = School.Get().SchoolReference() + pb.ID.ToString() + "#" + pb.PupilID.ToString() + "#1";
                    newRow["BehaviourID"] = behaviourID;  
                    newRow["Type"] = pb.Type.ToString();
                    // The date text comes from ToString, so its format follows the current culture
                    // before any US conversion.
                    newRow["Date"] = pb.DateStamp.ToString(); 
                    if (MISExtractor.Global.Get().UseUSDateFormat)
                    {
                        newRow["Date"] = Global.Get().ConvertUSDateFormat(newRow["Date"].ToString());
                    }

                    newRow["Description"] = pb.Description;
                    newRow["Outcome"] = pb.Outcome.ToString();   
                    newRow["Points"] = pb.Points.ToString();
                    newRow["Activity"] = pb.Activity.ToString();

                    // A staff id of zero or less leaves StaffID unset. With merging on, a staff id
                    // missing from the merge map gives an empty reference instead of an error.
                    if (pb.StaffID > 0)
                    {
                        if (MISExtractor.Global.Get().Merge)
                        {
                            try
                            {
                                teacherRef = Global.Get().TeacherMergeIds[pb.StaffID].ToString();
                            }
                            catch
                            {
                                teacherRef = "";
                            }
                        }
                        else
                        {
                            teacherRef = School.Get().SchoolReference() + pb.StaffID.ToString();
                        }

                        newRow["StaffID"] = teacherRef;                        

                    }

                    newRow["Positive"] = "1";

                    // The write and the list update share a try block, so a failing row is logged
                    // and skipped without stopping the others, and the list gains only rows that
                    // were written.
                    try
                    {
                        WriteRowToXML(newRow);
                        Classes.PositiveBehaviour behaviour = new Classes.PositiveBehaviour(behaviourID, pb.PupilID);
                        Global.Get().PositiveBehaviourList.Add(behaviour);
                    }
                    catch (Exception ex)
                    {
                        WriteToLog(ex);
                    }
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
        /// Counts the events in the same window as RunLive but without the merge filter, so when
        /// merging it can exceed the number of rows written.
        /// </summary>
        public override int RunTest()
        {
            return LanvaRa.Global.Get().PositiveBehaviour(MISExtractor.Global.Get().PositiveBehaviourDateFrom(), MISExtractor.Global.Get().PositiveBehaviourDateTo()).Count;
        }

        protected override void RunDebug(bool full)
        {
            WriteToDebug("Extracting Positive Behaviour: Code");

            List<PositiveBehaviour> behaviours = new List<PositiveBehaviour>();

            try
            {
                behaviours = LanvaRa.Global.Get().PositiveBehaviour(MISExtractor.Global.Get().PositiveBehaviourDateFrom(), MISExtractor.Global.Get().PositiveBehaviourDateTo());
            }
            catch (Exception ex)
            {
                WriteToDebug("ERROR::" + ex.Message);
            }

            // If the library call throws, the printed total is 0 because behaviours is still the
            // empty list.
            WriteToDebug("Total: " + behaviours.Count.ToString());
        }

        protected override void PreRequirements(string[] args)
        { }

        protected override void PostRequirements(string[] args)
        { }
 
        #endregion
    }
}
