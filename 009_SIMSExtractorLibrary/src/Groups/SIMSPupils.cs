/*
 * Exports pupils from one of three reports, chosen by the constructor flags: guest pupils,
 * pre-admission pupils or this group's main report. RunLive writes one row per pupil and also
 * fills shared state that later groups read: PupilsList (used by parents), YearGroupsList and
 * YearGroupMembersList (used by members), and, in merge mode, PupilMergeIds. RunLiveUpdater only
 * adds to PupilsList, RunTest adds to it too, and RunPhotos replaces it with the enrolled pupils.
 * Errors in RunLive are handled per row, so one bad row is logged and skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MISExtractor.Groups;
using WelsaNo;
using SIMSExtractorLibrary.Classes;
using System.Data;
using System.Collections;
using SIMSExtractorLibrary.SIMSExceptions;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSPupils : MISPupils
    {
        /// <summary>
        /// Base column count for the report check; rows with 20 columns carry five extra fields and
        /// are checked against 20 instead.
        /// </summary>
        private int columnsCount = 15;
        private SIMSPermissions simsPermissions;
        /// <summary>
        /// When both flags are set, guest pupils win, because RunLive and RunTest test guestPupils
        /// first.
        /// </summary>
        private bool guestPupils = false;
        private bool prePupils = false;
        private bool photos = false;

        public SIMSPupils()
            : base()
        {
        }

        public SIMSPupils(bool guestPupils)
        {
            this.guestPupils = guestPupils;
        }

        public SIMSPupils(bool guestPupils, bool prePupils)
        {
            this.guestPupils = guestPupils;
            this.prePupils = prePupils;
        }

        /// <summary>
        /// Always reads the main report whatever the flags say, appends to PupilsList without
        /// clearing it, and writes no rows.
        /// </summary>
        public override void RunLiveUpdater()
        {
            List<string[]> resultSet = Global.Get().PopulateFromReport(groupTable.TableName);

            foreach (string[] arrRow in resultSet)
            {
                try
                {
                    LanvaRa.Contacts.Pupil p = LanvaRa.Contacts.Pupils.Get().GetPupilFromArray(arrRow);
                    Global.Get().PupilsList.Add(p);         
                }
                catch (Exception ex)
                {
                    WriteToLog(ex);
                    continue;
                }
            }
        }

        public override void RunLive()
        {
            WriteConsoleStart();

            WriteToLog("Retrieving Pupils from SIMS");

            List<string[]> resultSet = new List<string[]>();

            if (guestPupils)
            {
                WriteToLog("Retrieving Guest Pupils");
                resultSet = Global.Get().PopulateFromReport("DtGuestPupils");
            }
            else if (prePupils)
            {
                WriteToLog("Retrieving Pre Admin Pupils");
                resultSet = Global.Get().PopulateFromReport("DtPrePupils");
            }
            else
            {
                resultSet = Global.Get().PopulateFromReport(groupTable.TableName);
            }

            WriteToLog("");
            WriteToLog("Writing Pupils from SIMS");

            string pupilID = string.Empty;
            foreach (string[] arrRow in resultSet)
            {
                try
                {
                    if (MISExtractor.Global.Get().Merge)
                    {
                        string memberSurname = arrRow[5];
                        memberSurname = memberSurname.Replace("'", "");
                        if (!Global.Get().PupilMergeIds.ContainsKey(arrRow[0]))
                        {
                            // The merge id is UPN plus surname with apostrophes removed, for
                            // example "A123" + "O'Neil" gives "A123ONeil"; the first id stored for
                            // a pupil is kept.
                            Global.Get().PupilMergeIds.Add(arrRow[0], arrRow[12] + memberSurname);
                        }

                        // The id is recomputed from the current row even when an older merge id
                        // was kept, so Ref can differ from the stored id if the same pupil id
                        // appears again with a different UPN or surname.
                        pupilID = arrRow[12] + memberSurname;
                    }
                    else
                    {
                        pupilID = WelsaNo.School.Get().SchoolReference() + arrRow[0];
                    }

                    // Column map: 0 id, 1 chosen forename, 2 forename, 3 second forename, 4 chosen
                    // surname, 5 surname, 6 birth date, 7 gender, 8 admission date, 9 year group,
                    // 10 reg, 11 reg id, 12 UPN, 13 ADDNO, 14 reg status.
                    DataRow nRow = groupTable.NewRow();
                    nRow["Ref"] = pupilID;
                    nRow["Forename"] = arrRow[2];
                    nRow["Forename2"] = arrRow[3];
                    nRow["ChosenName"] = arrRow[1];

                    nRow["Surname"] = arrRow[5];
                    nRow["ChosenSurname"] = arrRow[4];
                   
                    nRow["DOB"] = arrRow[6];
                    nRow["DOA"] = arrRow[8];

                    // The conversion works on the text form of the cells just set.
                    if (MISExtractor.Global.Get().UseUSDateFormat)
                    {
                        nRow["DOB"] = Global.Get().ConvertUSDateFormat(nRow["DOB"].ToString());
                        nRow["DOA"] = Global.Get().ConvertUSDateFormat(nRow["DOA"].ToString());
                    }

                    nRow["Gender"] = arrRow[7];
                   
                    nRow["Reg"] = arrRow[10];
                    nRow["RegID"] = WelsaNo.School.Get().SchoolReference() + arrRow[11];
                    
                    // Strip out the word year and leave its value
                    string pupilYearValue = arrRow[9].Replace("Year", "");
                    
                    // strip out the spaces 
                    pupilYearValue = pupilYearValue.Replace(" ", "");
                    // For example, "Year 10" becomes " 10" and then "10"; a value without the word
                    // keeps everything except its spaces.
                    nRow["Year"] = pupilYearValue;

                    nRow["UPN"] = arrRow[12];
                    nRow["ADDNO"] = arrRow[13];
                    nRow["RegStatus"] = arrRow[14];

                    // The five extra fields are written only when a row has exactly 20 columns;
                    // any other length leaves them unset.
                    if (arrRow.Length == 20)
                    {
                        nRow["GiftedTalented"] = arrRow[15];
                        nRow["HomeLanguage"] = arrRow[16];
                        nRow["FirstLanguage"] = arrRow[17];
                        nRow["EAL"] = arrRow[18];
                        nRow["ModeTravel"] = arrRow[19];
                    }

                    if (!String.IsNullOrEmpty(MISExtractor.Global.Get().StudentProfile))
                    {
                        nRow["Profile"] = MISExtractor.Global.Get().StudentProfile;
                    }
                    
                    #region Hashtable collection
                    bool ygNew = true;
                    YearGroup yg = null;
                    // Year groups are matched on the raw column 9 text, so "Year 7" and "Year7"
                    // become two separate groups even though both write Year as "7".
                    foreach (YearGroup x in Global.Get().YearGroupsList)
                    {
                        if (x.Name == arrRow[9])
                        {
                            yg = x;
                            ygNew = false;
                            break;
                        }
                    }

                    if (ygNew)
                    {
                        yg = new YearGroup(arrRow[9]);    
                        Global.Get().YearGroupsList.Add(yg);
                    }

                    // If building the pupil throws, this pupil gets no XML row and no membership,
                    // though a new year group may already have been added above.
                    LanvaRa.Contacts.Pupil p = LanvaRa.Contacts.Pupils.Get().GetPupilFromArray(arrRow);

                    YearGroupMember newYGMember = new YearGroupMember(yg, p);
                    Global.Get().YearGroupMembersList.Add(newYGMember);
                    Global.Get().PupilsList.Add(p);
                   
                    #endregion

                    WriteRowToXML(nRow);
                }
                catch (Exception ex)
                {
                    WriteToLog(ex);
                }
            }

            WriteConsoleEnd();
        }

        /// <summary>
        /// Appends each row's pupil to PupilsList before the report check. Unlike RunLive there is
        /// no per-row catch, so a row that GetPupilFromArray rejects ends the test with its
        /// exception.
        /// </summary>
        public override int RunTest()
        {
            List<string[]> resultSet = new List<string[]>();

            if (guestPupils)
            {
                resultSet = Global.Get().PopulateFromReport("DtGuestPupils");
            }
            else if (prePupils)
            {
                resultSet = Global.Get().PopulateFromReport("DtPrePupils");
            }
            else
            {
                resultSet = Global.Get().PopulateFromReport(groupTable.TableName);
            }

            foreach (string[] row in resultSet)
            {
                LanvaRa.Contacts.Pupil p  = LanvaRa.Contacts.Pupils.Get().GetPupilFromArray(row);
                Global.Get().PupilsList.Add(p);
            }
            // run test (the report may also give the five extra columns, 20 in all)
            Global.Get().RunReportTest(resultSet.Count > 0 && resultSet[0].Length == 20 ? 20 : columnsCount, resultSet, simsPermissions);
            return resultSet.Count;
        }

        /// <summary>
        /// Replaces PupilsList with the enrolled pupils and returns their ids, taken from the first
        /// GetEnrolled call. A null list is treated as a failure: the source's Error text is logged
        /// and an empty list is returned.
        /// </summary>
        public List<int> RunPhotos()
        {
            List<int> idList = new List<int>();

            Global.Get().PupilsList = LanvaRa.Contacts.Pupils.Get().GetEnrolled(guestPupils, false);
            if (Global.Get().PupilsList != null)
            {
                LanvaRa.Contacts.Pupils.Get().GetEnrolled(guestPupils, true);
                foreach (LanvaRa.Contacts.Pupil p in Global.Get().PupilsList)
                {
                    idList.Add(p.ID);
                }
            }
            else
            {
                WriteToLog("Running Photos Error: ");
                WriteToLog(LanvaRa.Contacts.Pupils.Get().Error);
            }

            return idList;
        }

        protected override void RunDebug(bool full)
        {
            WriteToDebug("Extracting Pupils: Business Objects");
            List<string[]> resultSet = new List<string[]>();
            try
            {
                // Always reads the main report whatever the flags say, and does not add to
                // PupilsList.
                resultSet = Global.Get().PopulateFromReport(groupTable.TableName);
                // run test (the report may also give the five extra columns, 20 in all)
                Global.Get().RunReportTest(resultSet.Count > 0 && resultSet[0].Length == 20 ? 20 : columnsCount, resultSet, simsPermissions);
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
