using System;
using System.Collections.Generic;

namespace SIMSExtractorApp
{
    /// <summary>
    /// The settings program's own process-wide state: the report of the last test run, one line per
    /// Add, shown by frmReport.
    /// </summary>
    public sealed class Global
    {
        private static Global global;
        private List<string> testReport = new List<string>();

        public List<string> TestReport
        {
            get { return testReport; }
        }

        private Global()
        {
        }

        public static Global Get()
        {
            if (global == null)
                global = new Global();

            return global;
        }
    }
}
