/*
 * Converts a staged configuration into the live one for an install folder passed as the single
 * argument, logging each step to the Windows Application event log. If TmpData\config_tmp.xml
 * exists, it is read and rewritten as TmpData\config.xml through the shared MISExtractor.Global
 * instance. That file is then copied over config.xml in the install root.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
namespace UpgradeConfig
{
    class Program
    {
        static void Main(string[] args)
        {
            String ErSource = "SIMS UpgradeChange"; 
            String ErLogName = "Application"; 

            // Registering a new event source normally needs administrator rights.
            if (!EventLog.SourceExists(ErSource))
            {
                EventLog.CreateEventSource(ErSource, ErLogName);
            }
            EventLog.WriteEntry(ErSource, "Starting...");
            try
            {
                string instPath = String.Empty;
                if (args.Length == 1)
                {
                    EventLog.WriteEntry(ErSource, "Has Arg: " + args[0]);
                    instPath = args[0];
                    // Removes every double quote, so an argument like "C:\App" becomes C:\App
                    // before the subfolder paths are appended.
                    instPath = instPath.Replace(@"""", "");
                    EventLog.WriteEntry(ErSource, "InstPath: " + instPath);

                    FileInfo tmpconfig = new FileInfo(instPath + @"\TmpData\config_tmp.xml");
                    if (tmpconfig.Exists)
                    {
                        EventLog.WriteEntry(ErSource, "File Exists");
                        // ReadConfig must run before WriteConfig, because both calls work on the
                        // same Global instance, which holds the loaded data between them.
                        MISExtractor.Global.Get().ReadConfig(instPath + @"\TmpData\config_tmp.xml");
                        MISExtractor.Global.Get().WriteConfig(instPath + @"\TmpData\config.xml", false);
                    }
                    else
                    {
                        EventLog.WriteEntry(ErSource, "File Doesn't Exist");
                    }
                    FileInfo userconfig = new FileInfo(instPath + @"\TmpData\config.xml");
                    EventLog.WriteEntry(ErSource, "Copy1");
                    // This copy runs even when the temp file was absent; a missing
                    // TmpData\config.xml throws, and the catch below handles it.
                    userconfig.CopyTo(instPath + @"\config.xml", true);
                    EventLog.WriteEntry(ErSource, "Copy2");
                }
                else
                {
                    EventLog.WriteEntry(ErSource, "No Args");
                }
            }
            catch (Exception e)
            {
                // Only the message is logged, and the process still exits normally, so a caller
                // cannot tell from the exit that the step failed.
                EventLog.WriteEntry(ErSource, "Ex: " + e.Message);
            }
        }
    }
}
