namespace SIMSExtractorApp
{
    partial class SIMSTestFeedback
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblFeedback = new System.Windows.Forms.Label();
            this.lblRunning = new System.Windows.Forms.Label();
            this.lblExtra = new System.Windows.Forms.Label();
            this.lnkErrorReport = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // lblFeedback
            // 
            this.lblFeedback.AutoSize = true;
            this.lblFeedback.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold);
            this.lblFeedback.ForeColor = System.Drawing.Color.FromArgb(0, 112, 184);
            this.lblFeedback.Location = new System.Drawing.Point(25, 39);
            this.lblFeedback.Name = "lblFeedback";
            this.lblFeedback.Size = new System.Drawing.Size(0, 26);
            this.lblFeedback.TabIndex = 0;
            // 
            // lblRunning
            // 
            this.lblRunning.AutoSize = true;
            this.lblRunning.ForeColor = System.Drawing.Color.FromArgb(0, 112, 184);
            this.lblRunning.Location = new System.Drawing.Point(25, 24);
            this.lblRunning.Name = "lblRunning";
            this.lblRunning.Size = new System.Drawing.Size(50, 13);
            this.lblRunning.TabIndex = 1;
            this.lblRunning.Text = "Running:";
            // 
            // lblExtra
            // 
            this.lblExtra.AutoSize = true;
            this.lblExtra.ForeColor = System.Drawing.Color.FromArgb(0, 112, 184);
            this.lblExtra.Location = new System.Drawing.Point(25, 70);
            this.lblExtra.Name = "lblExtra";
            this.lblExtra.Size = new System.Drawing.Size(0, 13);
            this.lblExtra.TabIndex = 2;
            // 
            // lnkErrorReport
            // 
            this.lnkErrorReport.AutoSize = true;
            this.lnkErrorReport.Location = new System.Drawing.Point(25, 120);
            this.lnkErrorReport.Name = "lnkErrorReport";
            this.lnkErrorReport.Size = new System.Drawing.Size(89, 13);
            this.lnkErrorReport.TabIndex = 3;
            this.lnkErrorReport.TabStop = true;
            this.lnkErrorReport.Text = "View Test Report";
            this.lnkErrorReport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkErrorReport_LinkClicked);
            // 
            // SIMSTestFeedback
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::SIMSExtractorApp.Properties.Resources.Feedback;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.lnkErrorReport);
            this.Controls.Add(this.lblExtra);
            this.Controls.Add(this.lblRunning);
            this.Controls.Add(this.lblFeedback);
            this.Name = "SIMSTestFeedback";
            this.Size = new System.Drawing.Size(385, 158);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblFeedback;
        private System.Windows.Forms.Label lblRunning;
        private System.Windows.Forms.Label lblExtra;
        private System.Windows.Forms.LinkLabel lnkErrorReport;
    }
}
