/*
 * Base class for every extraction group. Each subclass fills a named DataTable with fixed columns.
 * Rows are then written one at a time to the XML writer shared through Global.Get(); RowsCount
 * counts them, and any write error marks the whole extract failed. PostFile closes that writer,
 * hands the file to an MISDataThrower and sends it only if pupils were extracted and nothing
 * failed, then opens a fresh writer so writing can continue. Subclasses supply the live, debug and
 * test runs and the pre- and post-steps, while the helpers route text to the shared log, the debug
 * writer or both.
 */
using System;
using System.IO;
using System.Xml;
using System.Data;

namespace MISExtractor.Groups
{
    /// <summary>
    /// The class that all of the extractor classes inherit from.  Defines standardised methods that are common to all groups.
    /// </summary>
    abstract public class Group
	{
        /// <summary>
        /// Counts rows that WriteRowToXML finished writing; a row whose write throws is not
        /// counted.
        /// </summary>
        private int rowsCount;
        private string groupName = string.Empty;

        /// <summary>
        /// Groups must override this to extract data from the MIS when the program is run in live mode.
        /// </summary>
        public abstract void RunLive();

        /// <summary>
        /// Groups must override this to run in debug mode.
        /// </summary>
        protected abstract void RunDebug(bool full);

        /// <summary>
        /// Groups must override this to run in test mode.
        /// </summary>
        public abstract int RunTest();

        /// <summary>
        /// Groups must override this to prepare for the group's extraction.
        /// </summary>
        protected abstract void PreRequirements(string[] args);

        /// <summary>
        /// Groups must override this to finish off the group's extraction.
        /// </summary>
        protected abstract void PostRequirements(string[] args);

        /// <summary>
        /// Gets the <c>DataTable</c> that contains the groups extracted data.
        /// </summary>
        public DataTable GroupTable
        {
            get
            {
                return groupTable;
            }
        }

        /// <summary>
        /// Gets the number of rows that the group has extracted.
        /// </summary>
        public int RowsCount
        {
            get
            {
                return rowsCount;
            }
        }

        /// <summary>
        /// Gets the name of the group.
        /// </summary>
        public string GroupName
        {
            get { return groupName; }
            set 
            { 
                groupName = value; 
            }
        }

        /// <summary>
        /// Built with the instance, so the constructor can name it and subclass constructors can
        /// add columns before any row is written; its column order is the child element order in
        /// each row's XML.
        /// </summary>
        protected DataTable groupTable = new DataTable();

        /// <summary>
        /// Leaves the table unnamed and the group name empty, and writes no log line.
        /// </summary>
        public Group()
        {
        }

        /// <summary>
        /// The table name becomes the element name wrapping each row in the XML, and the group name
        /// labels log and debug output.
        /// </summary>
        public Group(string tableName, string groupName)
        {
            Global.Get().WriteToLog("Creating " + groupName + "...");
            groupTable.TableName = tableName;
            this.groupName = groupName;
        }

        /// <summary>
        /// Clears the shared success flag for the whole extract; PostFile refuses to send data once
        /// it is false.
        /// </summary>
        protected void ExtractFailed()
        {
            Global.Get().ExtractIsSuccess = false;
        }

        /// <summary>
        /// Writes the contents of the metioned <c>DataRow</c> to the XML file.
        /// </summary>
        /// <param name="row">The <c>DataRow</c> to be written to XML.</param>
        protected void WriteRowToXML(DataRow row)
        {
            // stage and colItemCount together tag where a write failed: if writing the value of
            // the second column throws, stage is "d" and colItemCount is 2, so the log reads
            // "Failed Writing to Xml d2: ...".
            string stage = "a";
            int colItemCount = 0;
            try
            {
                Global.Get().XMLTextWriter.WriteStartElement(groupTable.TableName, "");
                stage = "b";
                foreach (DataColumn dataColumn in groupTable.Columns)
                {
                    colItemCount++;
                    stage = "c";
                    // Double quotes in a column name are replaced with the text &#34; before it
                    // becomes an element name; the cell value itself goes through WriteString.
                    Global.Get().XMLTextWriter.WriteStartElement(dataColumn.ColumnName.Replace("\"", "&#34;"), "");
                    stage = "d";
                    Global.Get().XMLTextWriter.WriteString(row[dataColumn].ToString());
                    stage = "e";
                    Global.Get().XMLTextWriter.WriteEndElement();
                    stage = "f";
                }
                stage = "g";
                Global.Get().XMLTextWriter.WriteEndElement();
                stage = "h";
                // Flushing after every row pushes each completed row to the underlying output
                // rather than holding it in the writer.
                Global.Get().XMLTextWriter.Flush();
                stage = "i";

                Console.Write(".");

                // Reached only after the row's end element and flush succeed, so RowsCount counts
                // whole rows only.
                rowsCount++;
            }
            catch (Exception e)
            {                
                // The exception is logged and not rethrown, so the caller carries on with later
                // rows while the extract stays marked failed.
                Global.Get().WriteToLog("Failed Writing to Xml " + stage + colItemCount.ToString() + ": " + e.Message);
                ExtractFailed();
            }
        }

        /// <summary>
        /// Posts the file when it has reached the import limit.
        /// </summary>
        public void PostFile()
        {
            // The writer is closed first so the file is complete before the thrower loads it.
            Global.Get().WriteToLog("Size Limit Reached. Closing Xml Writer...");
            Global.Get().CloseXMLTextWriter();
            Global.Get().WriteToLog("Xml Writer closed.");


            MISDataThrower mDataThrower = new MISDataThrower();
            Global.Get().WriteToLog("Loading Xml File...");

            // Load the XML file.
            mDataThrower.FileInput(Global.Get().ThrowXMLFilename);

            // Set the target server.
            mDataThrower.Target(Global.Get().FrogServer);

            // Sending needs at least one extracted pupil, a successful file load by the thrower
            // and no earlier failure; otherwise ThrowSuccess is forced false.
            try
            {
                // Only throw the data if there are Pupils.
                if ( Global.Get().Pupils.RowsCount > 0 && mDataThrower.Success && Global.Get().ExtractIsSuccess )
                {
                    Global.Get().WriteToLog("Throwing Xml...");
                    mDataThrower.ThrowData();

                    Global.Get().ThrowSuccess = mDataThrower.Success;
                }
                else
                {
                    Global.Get().ThrowSuccess = false;

                    Global.Get().WriteToLog("Not throwing Xml. Extract Failed.");
                }
            }
            catch ( Exception ex )
            {
                // An exception from the send is only logged, and ThrowSuccess keeps the value it
                // had before this call.
                Global.Get().WriteToLog(ex);
            }

            // The file is deleted whether or not the send worked, unless SaveThrowFile is set.
            if ( Global.Get().SaveThrowFile == false )
            {
                File.Delete(Global.Get().ThrowXMLFilename);
            }

            if ( Global.Get().ThrowSuccess == true )
            {
                Global.Get().WriteToLog("Throw Success.");
            }

            Global.Get().WriteToLog("Restarting extract...");
            // ThrowNo is raised before the writer reopens, so the next batch is numbered one
            // higher.
            Global.Get().ThrowNo++;
            Global.Get().OpenXMLTextWriter();
        }

        /// <summary>
        /// Calls the group in debug mode.
        /// </summary>
        /// <param name="full">Whether or not to print entire tables or just a 
        /// sample in debugging mode.</param>
        public void RunDebugMode(bool full)
        {
            // The header is flushed before the run, so it appears even if RunDebug writes nothing
            // or throws.
            Global.Get().DebugTextWriter.WriteLine("### debugging " + this.groupName.ToUpper());
            Global.Get().DebugTextWriter.Flush();

            try
	        {
                this.RunDebug(full);	
	        }
	        catch (Exception ex)
	        {
                // A failing debug run is recorded in the debug output and swallowed, so the footer
                // is still written and the caller can move on to the next group.
                Global.Get().DebugTextWriter.WriteLine("ERROR::" + ex.Message);
	        }

            Global.Get().DebugTextWriter.WriteLine("# debugging " + this.groupName.ToUpper() + " complete");
            Global.Get().DebugTextWriter.WriteLine();
            Global.Get().DebugTextWriter.Flush();
        }

        protected void WriteToLog(string message)
        {
            // Group log lines show the time by default.
            WriteToLog(message, true);
        }

        protected void WriteToLog(Exception ex)
        {
            Global.Get().WriteToLog(ex);
        }

        protected void WriteToLog(string message, bool showTime)
        {
            Global.Get().WriteToLog(message, showTime);
        }

        protected void WriteToDebug(string message)
        {
            WriteToDebug(message, true);
        }

        protected void WriteToDebug(string message, bool newLine)
        {
            // Debug messages always go to the log as well; WriteToDebugOnly writes to the debug
            // output alone.
            Global.Get().WriteToLog(message);

            if (newLine)
            {
                Global.Get().DebugTextWriter.WriteLine(message);
            }
            else
            {
                Global.Get().DebugTextWriter.Write(message);
            }

            Global.Get().DebugTextWriter.Flush();
        }

        protected void WriteToDebugOnly(string message)
        {
            WriteToDebugOnly(message, true);
        }

        protected void WriteToDebugOnly(string message, bool newLine)
        {
            if (newLine)
            {
                Global.Get().DebugTextWriter.WriteLine(message);
            }
            else
            {
                Global.Get().DebugTextWriter.Write(message);
            }

            Global.Get().DebugTextWriter.Flush();
        }

        protected void WriteConsoleStart()
        {
            Global.Get().WriteToLog("Extracting " + this.groupName + "...");
            Global.Get().WriteToLog("");
            Global.Get().WriteToLog("Getting " + this.groupName);
        }

        protected void WriteConsoleEnd()
        {
            // Reports the count built up by WriteRowToXML, so it reflects only rows written before
            // this call.
            Global.Get().WriteToLog(this.groupName + ": " + this.rowsCount.ToString());

            Global.Get().WriteToLog("");
            Global.Get().WriteToLog("Retrieved: " + this.rowsCount.ToString() + " rows.");
            Global.Get().WriteToLog("");
        }
    }
}
