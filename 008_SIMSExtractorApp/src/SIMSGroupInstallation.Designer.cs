namespace SIMSExtractorApp
{
    partial class SIMSGroupInstallation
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
            this.lblGroupName = new System.Windows.Forms.Label();
            this.chkRetrieve = new System.Windows.Forms.CheckBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.btnExtra = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblGroupName
            // 
            this.lblGroupName.AutoSize = true;
            this.lblGroupName.BackColor = System.Drawing.Color.Transparent;
            this.lblGroupName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblGroupName.ForeColor = System.Drawing.Color.Black;
            this.lblGroupName.Location = new System.Drawing.Point(23, 4);
            this.lblGroupName.Name = "lblGroupName";
            this.lblGroupName.Size = new System.Drawing.Size(32, 13);
            this.lblGroupName.TabIndex = 0;
            this.lblGroupName.Text = "here";
            this.lblGroupName.MouseLeave += new System.EventHandler(this.lblGroupName_MouseLeave);
            this.lblGroupName.Click += new System.EventHandler(this.lblGroupName_Click);
            this.lblGroupName.MouseEnter += new System.EventHandler(this.lblGroupName_MouseEnter);
            // 
            // chkRetrieve
            // 
            this.chkRetrieve.AutoSize = true;
            this.chkRetrieve.BackColor = System.Drawing.Color.Transparent;
            this.chkRetrieve.ForeColor = System.Drawing.Color.Black;
            this.chkRetrieve.Location = new System.Drawing.Point(144, 2);
            this.chkRetrieve.Name = "chkRetrieve";
            this.chkRetrieve.Size = new System.Drawing.Size(66, 17);
            this.chkRetrieve.TabIndex = 1;
            this.chkRetrieve.Text = "Retrieve";
            this.chkRetrieve.UseVisualStyleBackColor = false;
            this.chkRetrieve.MouseLeave += new System.EventHandler(this.chkRetrieve_MouseLeave);
            this.chkRetrieve.MouseEnter += new System.EventHandler(this.chkRetrieve_MouseEnter);
            this.chkRetrieve.Click += new System.EventHandler(this.chkRetrieve_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblStatus.ForeColor = System.Drawing.Color.White;
            this.lblStatus.Location = new System.Drawing.Point(240, 2);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(145, 13);
            this.lblStatus.TabIndex = 2;
            this.lblStatus.Text = "Status";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblStatus.MouseLeave += new System.EventHandler(this.lblStatus_MouseLeave);
            this.lblStatus.Click += new System.EventHandler(this.lblStatus_Click);
            this.lblStatus.MouseEnter += new System.EventHandler(this.lblStatus_MouseEnter);
            // 
            // btnExtra
            // 
            this.btnExtra.BackColor = System.Drawing.Color.Gold;
            this.btnExtra.BackgroundImage = global::SIMSExtractorApp.Properties.Resources.Extra;
            this.btnExtra.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btnExtra.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnExtra.Location = new System.Drawing.Point(2, 2);
            this.btnExtra.Name = "btnExtra";
            this.btnExtra.Size = new System.Drawing.Size(20, 15);
            this.btnExtra.TabIndex = 3;
            this.btnExtra.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnExtra.UseVisualStyleBackColor = false;
            this.btnExtra.Visible = false;
            this.btnExtra.Click += new System.EventHandler(this.btnExtra_Click);
            // 
            // SIMSGroupInstallation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::SIMSExtractorApp.Properties.Resources.Group_Overlay;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.btnExtra);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.chkRetrieve);
            this.Controls.Add(this.lblGroupName);
            this.Name = "SIMSGroupInstallation";
            this.Size = new System.Drawing.Size(396, 18);
            this.MouseLeave += new System.EventHandler(this.SIMSGroupInstallation_MouseLeave);
            this.Click += new System.EventHandler(this.SIMSGroupInstallation_Click);
            this.MouseEnter += new System.EventHandler(this.SIMSGroupInstallation_MouseEnter);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblGroupName;
        private System.Windows.Forms.CheckBox chkRetrieve;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button btnExtra;
    }
}
