/*
 * Logs a Reports heading, then asks the assessment Reports singleton to load all reports; no group
 * table rows are written here.
 */
using MISExtractor;
using MISExtractor.Groups;
using System.Data.SqlClient;
using LanvaRa.Contacts;
using LanvaRa;
using SIMSExtractorLibrary.SIMSExceptions;
using LanvaRa.Assessment;

namespace SIMSExtractorLibrary.Groups
{
    class SIMSReports : MISReports
    {
        public override void GetReports()
        {
            MISExtractor.Global.Get().WriteToLog("Reports #############");

            // ############ START ################

            LanvaRa.Assessment.Reports.Get().GetAllReports();

            // ############ END ################
        }
    }
}
