using System;
using System.Windows.Forms;

namespace SIMSExtractorApp
{
    static class Program
    {
        /// <summary>
        /// Runs in the install folder: config.xml and the Logs folder are found in the working folder.
        /// </summary>
        [STAThread]
        static void Main()
        {
            MISExtractor.Global.Get().ReadConfig();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain());
        }
    }
}
