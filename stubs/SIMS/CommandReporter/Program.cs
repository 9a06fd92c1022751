// Stand-in for the SIMS folder's CommandReporter.exe:
//   CommandReporter.exe /USER:"u" /PASSWORD:"p" /REPORT:"WELSANOLTD_<n>" /QUIET [/PARAMFILE:"<file>"]
// A report is the table named <n> in the SIMS data file (Data.cs), so new reports are new tables. After
// checking the user against the Users table, it writes that table to stdout as DataSet XML with an
// inline schema (its first column is the row id the caller drops). A parameter file must be readable
// XML; its values are not applied. Errors go to stdout as text, with exit code 1.
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Xml;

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
                string report = arguments["REPORT"];
                if (report.StartsWith("WELSANOLTD_"))
                    report = report.Substring("WELSANOLTD_".Length);
                if (!data.Tables.Contains(report))
                    throw new ArgumentException("Report " + report + " is not in " + fileName);
                if (arguments.ContainsKey("PARAMFILE"))
                    new XmlDocument().Load(arguments["PARAMFILE"]);

                DataSet output = new DataSet("ReportOutput");
                output.Tables.Add(data.Tables[report].Copy());
                using (XmlWriter writer = XmlWriter.Create(Console.OpenStandardOutput(), new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
                    output.WriteXml(writer, XmlWriteMode.WriteSchema);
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
