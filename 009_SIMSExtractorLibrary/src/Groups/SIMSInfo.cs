/*
 * Writes the single school information row, holding the LEA code, school code and school name.
 * Configured LEA and school codes take precedence over the values held by School, and the name
 * always comes from School. RunTest reports 1 only when all three School values are non-empty.
 * RunDebug prints the current configuration settings.
 */
using System;
using System.Data;
using MISExtractor.Groups;
using WelsaNo;
using MISExtractor;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSInfo : MISInfo
    {
        /// <summary>
        /// Writes exactly one row. There is no try block, so an exception here goes to the caller
        /// and WriteConsoleEnd is not reached.
        /// </summary>
        public override void RunLive()
        {
            WriteConsoleStart();

            DataRow newRow = groupTable.NewRow();

            // An empty configured code means the value from School is used, and a non-empty one
            // overrides it. For example, a configured LEA code is written even if School holds a
            // different one.
            if (MISExtractor.Global.Get().LEACode != string.Empty)
            {
                newRow["LEA_Code"] = MISExtractor.Global.Get().LEACode;
            }
            else
            {
                newRow["LEA_Code"] = School.Get().LEACode.ToString();
            }
            
            if (MISExtractor.Global.Get().SchoolCode != string.Empty)
            {
                newRow["School_Code"] = MISExtractor.Global.Get().SchoolCode;
            }
            else
            {
                newRow["School_Code"] = School.Get().SchoolCode.ToString();
            }

            newRow["School_Name"] = School.Get().SchoolName.ToString();

            WriteRowToXML(newRow);
            WriteConsoleEnd();
        }

        /// <summary>
        /// Checks only School's values and ignores any configured overrides, so it returns 0 when a
        /// School value is empty even if a code is configured.
        /// </summary>
        public override int RunTest()
        {
            string leaCode = School.Get().LEACode.ToString();
            string schoolCode = School.Get().SchoolCode.ToString();
            string schoolName = School.Get().SchoolName.ToString();

            if ((leaCode.Length > 0) && (schoolCode.Length > 0) && (schoolName.Length > 0))
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Prints settings only and writes no total line. An exception while reading a setting
        /// stops the remaining lines and is printed as an error.
        /// </summary>
        protected override void RunDebug(bool full)
        {
            WriteToDebug("Extracting Information: Business Objects");
            
            try
            {
                WriteToDebug("SIMS Username: " + MISExtractor.Global.Get().UserID.ToString());
                WriteToDebug("Platform Server: " + MISExtractor.Global.Get().FrogServer.ToString());
                WriteToDebug("Valid Platform Server: " + MISExtractor.Global.Get().ValidServer.ToString());
                WriteToDebug("Parental Engagement License: " + MISExtractor.Global.Get().ValidParentalEngagement.ToString());
                WriteToDebug("Extract Historical Attendance: " + MISExtractor.Global.Get().HistoricalAttendance.ToString());
                WriteToDebug("Use SSL: " + MISExtractor.Global.Get().UseSSL.ToString());
                WriteToDebug("Use US Date Format: " + MISExtractor.Global.Get().UseUSDateFormat.ToString());
                WriteToDebug("Bypass Proxy: " + MISExtractor.Global.Get().BypassProxy.ToString());
                WriteToDebug("Save Throw File: " + MISExtractor.Global.Get().SaveThrowFile.ToString());
                WriteToDebug("Merge: " + MISExtractor.Global.Get().Merge.ToString());
                WriteToDebug("Merge Master: " + MISExtractor.Global.Get().MergeMaster.ToString());
                WriteToDebug("Extract Empty Document Status: " + MISExtractor.Global.Get().ExtractEmptyDocumentStatus.ToString());
            }
            catch (Exception ex)
            {
                WriteToDebug("ERROR::" + ex.Message);
            }

        }

        protected override void PreRequirements(string[] args)
        { }

        protected override void PostRequirements(string[] args)
        { }
   
    }
}
