/*
 * Writes a single row describing this extractor and the MIS it reads from. The row holds the
 * extractor version, a fixed MIS type, the file version of the executable in the server's install
 * path, and the server and database names. RunTest returns 1 when both server and database names
 * are set and 0 otherwise. RunDebug logs only the extractor version.
 */
using System;
using MISExtractor;
using System.Diagnostics;
using MISExtractor.Groups;

namespace SIMSExtractorLibrary.Groups
{
    public class SIMSVersion : MISVersion
    {
        public override void RunLive()
        {
            this.WriteConsoleStart();
            FileVersionInfo versionInfo;
            System.Data.DataRow row = this.groupTable.NewRow();
            try
            {
                row["ExporterVersion"] = Global.Get().VersionNumber;
            }
            catch { }

            row["MISType"] = "SIMS";
            // GetVersionInfo throws FileNotFoundException when the executable is absent, and
            // nothing here catches it, so the exception leaves RunLive before the row is written.
            versionInfo = FileVersionInfo.GetVersionInfo(LanvaRa.Global.Get().SIMSServer.InstallPath + "/pulsar.exe");
            // FileVersion is null when the file carries no version resource.
            row["MISVersion"] = versionInfo.FileVersion;
            row["ExporterVersion"] = Global.Get().VersionNumber;
            row["ServerName"] = LanvaRa.Global.Get().SIMSServer.ServerName;
            row["DatabaseName"] = LanvaRa.Global.Get().SIMSServer.DatabaseName;
            this.WriteRowToXML(row);
            this.WriteConsoleEnd();
        }

        public override int RunTest()
        {
            string dbName = LanvaRa.Global.Get().SIMSServer.DatabaseName;
            string servName = LanvaRa.Global.Get().SIMSServer.ServerName;
            // Only names are checked; no connection is attempted. An empty server name alone gives
            // 0.
            if (dbName.Length > 0 && servName.Length > 0)
            {
                return 1;
            }
            return 0;
        }

        protected override void RunDebug(bool full)
        {

            this.WriteToDebug("SIMS Version: ");
            try
            {
                // A failure reading VersionNumber is ignored, leaving only the heading line in the
                // debug output.
                this.WriteToDebug("Extractor Version: v." + Global.Get().VersionNumber);
            }
            catch { }
        }

        protected override void PreRequirements(string[] args)
        {

        }

        protected override void PostRequirements(string[] args)
        {

        }
    }
}
