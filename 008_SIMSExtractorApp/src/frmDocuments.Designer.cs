namespace SIMSExtractorApp
{
    partial class frmDocuments
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cbYearGroups = new System.Windows.Forms.ComboBox();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.chkIgnoreCache = new System.Windows.Forms.CheckBox();
            this.lstDocumentTypes = new System.Windows.Forms.ListBox();
            this.btnImport = new System.Windows.Forms.Button();
            this.lblFeedback = new System.Windows.Forms.Label();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbYearGroups
            // 
            this.cbYearGroups.FormattingEnabled = true;
            this.cbYearGroups.Location = new System.Drawing.Point(16, 8);
            this.cbYearGroups.Name = "cbYearGroups";
            this.cbYearGroups.Size = new System.Drawing.Size(240, 21);
            this.cbYearGroups.TabIndex = 0;
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.chkIgnoreCache);
            this.pnlMain.Controls.Add(this.lstDocumentTypes);
            this.pnlMain.Controls.Add(this.btnImport);
            this.pnlMain.Controls.Add(this.cbYearGroups);
            this.pnlMain.Enabled = false;
            this.pnlMain.Location = new System.Drawing.Point(12, 25);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(261, 302);
            this.pnlMain.TabIndex = 1;
            // 
            // chkIgnoreCache
            // 
            this.chkIgnoreCache.AutoSize = true;
            this.chkIgnoreCache.Location = new System.Drawing.Point(16, 221);
            this.chkIgnoreCache.Name = "chkIgnoreCache";
            this.chkIgnoreCache.Size = new System.Drawing.Size(96, 17);
            this.chkIgnoreCache.TabIndex = 3;
            this.chkIgnoreCache.Text = "Ignore Cache?";
            this.chkIgnoreCache.UseVisualStyleBackColor = true;
            this.chkIgnoreCache.Visible = false;
            // 
            // lstDocumentTypes
            // 
            this.lstDocumentTypes.FormattingEnabled = true;
            this.lstDocumentTypes.Location = new System.Drawing.Point(16, 35);
            this.lstDocumentTypes.Name = "lstDocumentTypes";
            this.lstDocumentTypes.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstDocumentTypes.Size = new System.Drawing.Size(240, 173);
            this.lstDocumentTypes.TabIndex = 2;
            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(16, 248);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(128, 23);
            this.btnImport.TabIndex = 1;
            this.btnImport.Text = "Import Documents";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // lblFeedback
            // 
            this.lblFeedback.AutoSize = true;
            this.lblFeedback.Location = new System.Drawing.Point(12, 6);
            this.lblFeedback.Name = "lblFeedback";
            this.lblFeedback.Size = new System.Drawing.Size(0, 13);
            this.lblFeedback.TabIndex = 2;
            // 
            // frmDocuments
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(295, 339);
            this.Controls.Add(this.lblFeedback);
            this.Controls.Add(this.pnlMain);
            this.Name = "frmDocuments";
            this.Text = "Import Documents";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDocuments_FormClosing);
            this.Shown += new System.EventHandler(this.frmDocuments_Shown);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cbYearGroups;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Label lblFeedback;
        private System.Windows.Forms.ListBox lstDocumentTypes;
        private System.Windows.Forms.CheckBox chkIgnoreCache;
    }
}
