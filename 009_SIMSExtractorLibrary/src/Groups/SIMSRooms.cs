/*
 * Reads room rows from the report named after the group table and writes each one to the group's
 * XML output. The room ID is the school reference joined to the report's first column. RunLive
 * writes the rows, while RunTest and RunDebug read the same report and pass it to RunReportTest
 * with a column count of three. Errors are caught per row, so one bad row is logged and the rest
 * are still written.
 */
using System;
using System.Collections.Generic;
using MISExtractor;
using MISExtractor.Groups;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSRooms : MISRooms
    {
        /// <summary>
        /// Number of columns RunReportTest is told the room report should supply.
        /// </summary>
        private int columnsCount = 3;

        private SIMSExceptions.SIMSPermissions simsPermissions;

        public override void RunLive()
        {
            this.WriteConsoleStart();
            List<string[]> rooms = Global.Get().PopulateFromReport(this.groupTable.TableName);
            this.WriteToLog("Writing Rooms from SIMS");
            foreach (string[] values in rooms)
            {
                // The try is inside the loop, so a short row (fewer than three values, making
                // values[2] throw) is logged and skipped without stopping the extract.
                try
                {
                    System.Data.DataRow row = this.groupTable.NewRow();
                    // For example, school reference "ABC" and first column "12" give the ID
                    // "ABC12".
                    row["Room_ID"] = WelsaNo.School.Get().SchoolReference() + values[0];
                    row["Room_Code"] = values[1];
                    row["Room_Name"] = values[2];
                    // Description has no column of its own and repeats the room name from the
                    // third column.
                    row["Description"] = values[2];
                    this.WriteRowToXML(row);
                }
                catch (Exception ex)
                {
                    this.WriteToLog(ex);
                }
            }
            this.WriteConsoleEnd();
        }

        public override int RunTest()
        {
            List<string[]> rooms = Global.Get().PopulateFromReport(this.groupTable.TableName);
            Global.Get().RunReportTest(this.columnsCount, rooms, this.simsPermissions);
            // This counts the raw report rows, not the rows RunLive would write.
            return rooms.Count;
        }

        protected override void RunDebug(bool full)
        {
            this.WriteToDebug("Extracting Rooms: Business Objects");
            List<string[]> rooms = new List<string[]>();
            try
            {
                rooms = Global.Get().PopulateFromReport(this.groupTable.TableName);
                Global.Get().RunReportTest(this.columnsCount, rooms, this.simsPermissions);
            }
            catch (Exception ex)
            {
                this.WriteToDebug("ERROR::" + ex.Message);
            }
            // If PopulateFromReport throws, rooms is still the empty list created above, so the
            // total printed is 0.
            this.WriteToDebug("Total: " + rooms.Count.ToString());
        }

        protected override void PreRequirements(string[] args)
        {

        }

        protected override void PostRequirements(string[] args)
        {

        }
    }
}
