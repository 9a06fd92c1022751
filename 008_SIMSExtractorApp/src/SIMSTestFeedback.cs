/*
 * Shows which group is being tested and how the test ended. TestStart hides the report link and
 * restores the blue heading; TestSuccess or TestFail then recolour the heading, clear the extra
 * line and show the link. Each click on the link opens a new report window.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace SIMSExtractorApp
{
    public partial class SIMSTestFeedback : UserControl
    {
        /// <summary>
        /// Write-only; RunTest fills it with the name of the group under test.
        /// </summary>
        public String Feedback
        {
            set { lblFeedback.Text = value; }
        }

        public String Extra
        {
            set { lblExtra.Text = value; }
        }

        public SIMSTestFeedback()
        {
            InitializeComponent();
        }

        public void AbortTest()
        {
            lblFeedback.Text = "Test Aborted";
        }

        public void TestStart()
        {
            this.lnkErrorReport.Visible = false;
            lblFeedback.ForeColor = Color.FromArgb(0, 112, 184);
        }

        public void TestFail()
        {
            lblFeedback.Text = "Test Failed";
            lblFeedback.ForeColor = Color.Red;
            lblExtra.Text = string.Empty;
            this.lnkErrorReport.Visible = true;
        }

        public void TestSuccess()
        {
            lblFeedback.Text = "Test Successful";
            lblFeedback.ForeColor = Color.Green;
            lblExtra.Text = string.Empty;
            this.lnkErrorReport.Visible = true;
        }

        private void lnkErrorReport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            new frmReport().Show();
        }
    }
}
