// Stand-in for the SIMS folder's CommandReportImporter.exe:
//   CommandReportImporter.exe /USER:"u" /PASSWORD:"p" /REPORT:"<path>WELSANOLTD_<n>.RptDef" /QUIET
// The stand-in's reports are the tables of the SIMS data file (see CommandReporter), so there is no
// definition to store: it checks the user against the data file's Users table and prints
// "Successfully Imported", or the error ("... not a valid SIMS User" or "Password Error ...").
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace SIMS
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            try
            {
                Dictionary<string, string> arguments = SIMSData.Arguments(args);
                string fileName;
                DataSet data = SIMSData.Load(null, out fileName);
                SIMSData.CheckUser(data, arguments["USER"], arguments["PASSWORD"]);
                Console.WriteLine("Report " + Path.GetFileNameWithoutExtension(arguments["REPORT"].Replace('\\', '/')) + " Successfully Imported");
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
