/*
 * Fills a read-only, unwrapped multiline box with the lines of the app Global's TestReport.
 */
using System;
using System.Windows.Forms;

namespace SIMSExtractorApp
{
    /// <summary>
    /// Shows the report of the test run, as it stands when the window opens.
    /// </summary>
    public class frmReport : Form
    {
        private TextBox txtReport;

        public frmReport()
        {
            InitializeComponent();

            txtReport.Lines = Global.Get().TestReport.ToArray();
            // Puts the caret at the start with nothing selected, so the box opens at the top line.
            txtReport.Select(0, 0);
        }

        private void InitializeComponent()
        {
            this.txtReport = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtReport
            // 
            this.txtReport.BackColor = System.Drawing.Color.White;
            this.txtReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtReport.Multiline = true;
            this.txtReport.Name = "txtReport";
            this.txtReport.ReadOnly = true;
            this.txtReport.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtReport.WordWrap = false;
            // 
            // frmReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 400);
            this.Controls.Add(this.txtReport);
            this.Name = "frmReport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Test Report";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
