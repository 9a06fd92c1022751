/*
 * Fetches negative behaviour incidents for the configured date range and writes each one as an XML
 * row. Pupil and staff ids are resolved through the merge maps when merging is on, or by putting
 * the school reference in front. Each written incident is also recorded in the shared
 * NegativeBehaviourList under a composite id. RunTest and RunDebug fetch the same range and report
 * its size.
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
using SIMSExtractorLibrary.Classes;
using WelsaNo;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSNegativeBehaviour : MISBehaviour
    {
        public SIMSNegativeBehaviour()
            : base()
        {
            this.GroupName = "Negative Behaviour";
        }


        public override void RunLive()
        {
            base.WriteConsoleStart();

            // ############ START ################
            string pupilID = string.Empty;
            string staffId = string.Empty;

            // This fetch sits outside the try, so a failure here is not logged by this method and
            // reaches the caller.
            List<LanvaRa.Behaviour.NegativeBehaviour> negBehaviourList = LanvaRa.Global.Get().NegativeBehaviour(MISExtractor.Global.Get().NegativeBehaviourDateFrom(), MISExtractor.Global.Get().NegativeBehaviourDateTo());

            DataRow newrow = groupTable.NewRow();

            string behaviourId = string.Empty;

            try
            {
                //Populate the groupTable from API
                foreach (LanvaRa.Behaviour.NegativeBehaviour value in negBehaviourList)
                {
                    newrow = groupTable.NewRow();
                    behaviourId = WelsaNo.School.Get().SchoolReference() + value.ID;
                    // The composite id is the school reference, the incident id, '#', the pupil id
                    // and '#0'. Reference R, incident 42 and pupil 7 give R42#7#0, the same id
                    // stored in NegativeBehaviourList below.
                    behaviourId = WelsaNo.School.Get().SchoolReference() + value.ID.ToString() + "#" + value.PupilID.ToString() + "#" + "0";



                    foreach (NegativeBehaviour behaviourRef in Global.Get().NegativeBehaviourList)
                    {
                        if (behaviourRef.BehaviourId == behaviourId)
                        {
                            break;
                        }
                    }

                    if (MISExtractor.Global.Get().Merge)
                    {
                        // A pupil with no merge id was not extracted, so the incident is skipped.
                        if (!Global.Get().PupilMergeIds.ContainsKey(value.PupilID.ToString()))
                        {
                            continue;
                        }
                        pupilID = Global.Get().PupilMergeIds[value.PupilID.ToString()].ToString();
                    }
                    else
                    {
                        // Without merging, the pupil id gets the school reference in front: R and
                        // 7 give R7.
                        pupilID = School.Get().SchoolReference() + value.PupilID.ToString();
                    }
                    newrow["StudentID"] = pupilID;
                    newrow["BehaviourID"] = behaviourId;
                    newrow["Type"] = value.Type;
                    newrow["Location"] = value.Location;
                    // The date is DateStamp's default string form. When the US-format flag is set,
                    // it is read back from the row as a string and passed through
                    // ConvertUSDateFormat.
                    newrow["Date"] = value.DateStamp.ToString();
                    if (MISExtractor.Global.Get().UseUSDateFormat)
                    {
                        newrow["Date"] = Global.Get().ConvertUSDateFormat((string)newrow["Date"]);
                    }
                    newrow["Time"] = value.Time;
                    newrow["Description"] = value.Description;
                    newrow["Outcome"] = value.Outcome;
                    newrow["Status"] = value.Status;
                    newrow["Points"] = value.Points.ToString();
                    newrow["Activity"] = value.Activity;
                    // StaffID is written only for a positive staff id; otherwise the column stays
                    // unset.
                    if (value.StaffID > 0)
                    {
                        if (MISExtractor.Global.Get().Merge)
                        {
                            try
                            {
                                // The staff merge map is keyed by the numeric StaffID, while pupil
                                // lookups use strings. A failed lookup writes an empty StaffID but
                                // keeps the incident.
                                staffId = Global.Get().TeacherMergeIds[value.StaffID].ToString();
                            }
                            catch
                            {
                                staffId = "";
                            }
                        }
                        else
                        {
                            staffId = School.Get().SchoolReference() + value.StaffID.ToString();
                        }
                        newrow["StaffID"] = staffId;
                    }
                    // Every row from this group is marked as not positive.
                    newrow["Positive"] = "0";

                    // Write the row to the XML file
                    base.WriteRowToXML(newrow);

                    // Only incidents that were written get recorded; those skipped for a missing
                    // merge id are not.
                    NegativeBehaviour behaviour = new NegativeBehaviour(behaviourId, value.PupilID);
                    Global.Get().NegativeBehaviourList.Add(behaviour);
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged; one failure ends the remaining incidents and marks
                // the extract as failed.
                base.WriteToLog("1 " + ex.Message);
                base.ExtractFailed();
            }

            // ############ END ################
            base.WriteConsoleEnd();
        }

        public override int RunTest()
        {
            int output = 0;

            // ############ START ################
            List<LanvaRa.Behaviour.NegativeBehaviour> negativeBehaviour = LanvaRa.Global.Get().NegativeBehaviour(MISExtractor.Global.Get().NegativeBehaviourDateFrom(), MISExtractor.Global.Get().NegativeBehaviourDateTo());

            // Counts every incident fetched, including ones RunLive would skip for a missing merge
            // id.
            output = negativeBehaviour.Count;
            // ############ END ################
            return output;
        }

        protected override void RunDebug(bool full)
        {
            base.WriteToDebug("Extracting Negative Behaviour: Report");

            List<LanvaRa.Behaviour.NegativeBehaviour> negativeBehaviour = new List<LanvaRa.Behaviour.NegativeBehaviour>();
            try
            {
                negativeBehaviour = LanvaRa.Global.Get().NegativeBehaviour(MISExtractor.Global.Get().NegativeBehaviourDateFrom(), MISExtractor.Global.Get().NegativeBehaviourDateTo());

                // ################### debug end #######################
            }
            catch (Exception ex)
            {
                base.WriteToDebug("ERROR::" + ex.Message);
            }
            // If the fetch fails, the total printed is 0.
            base.WriteToDebug("Total: " + negativeBehaviour.Count);


        }

        protected override void PreRequirements(String[] args) { }

        protected override void PostRequirements(String[] args) { }
    }

}
