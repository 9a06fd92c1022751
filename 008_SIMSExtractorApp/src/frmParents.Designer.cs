namespace SIMSExtractorApp
{
    partial class frmParents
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmParents));
            this.lblTitle = new System.Windows.Forms.Label();
            this.chkId = new System.Windows.Forms.CheckBox();
            this.chkChildId = new System.Windows.Forms.CheckBox();
            this.chkMobile = new System.Windows.Forms.CheckBox();
            this.chkMainTel = new System.Windows.Forms.CheckBox();
            this.chkHomeTel = new System.Windows.Forms.CheckBox();
            this.chkWorkEmail = new System.Windows.Forms.CheckBox();
            this.chkSurname = new System.Windows.Forms.CheckBox();
            this.chkTitle = new System.Windows.Forms.CheckBox();
            this.chkAddressee = new System.Windows.Forms.CheckBox();
            this.chkRelationship = new System.Windows.Forms.CheckBox();
            this.chkResponsibility = new System.Windows.Forms.CheckBox();
            this.chkHomeEmail = new System.Windows.Forms.CheckBox();
            this.chkForename = new System.Windows.Forms.CheckBox();
            this.chkCourtOrder = new System.Windows.Forms.CheckBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(112)))), ((int)(((byte)(184)))));
            this.lblTitle.Location = new System.Drawing.Point(36, 25);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(175, 24);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Parental Information";
            // 
            // chkId
            // 
            this.chkId.AutoSize = true;
            this.chkId.Checked = true;
            this.chkId.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkId.Enabled = false;
            this.chkId.Location = new System.Drawing.Point(40, 69);
            this.chkId.Name = "chkId";
            this.chkId.Size = new System.Drawing.Size(35, 17);
            this.chkId.TabIndex = 1;
            this.chkId.Text = "Id";
            this.chkId.UseVisualStyleBackColor = true;
            // 
            // chkChildId
            // 
            this.chkChildId.AutoSize = true;
            this.chkChildId.Checked = true;
            this.chkChildId.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkChildId.Enabled = false;
            this.chkChildId.Location = new System.Drawing.Point(40, 92);
            this.chkChildId.Name = "chkChildId";
            this.chkChildId.Size = new System.Drawing.Size(61, 17);
            this.chkChildId.TabIndex = 2;
            this.chkChildId.Text = "Child Id";
            this.chkChildId.UseVisualStyleBackColor = true;
            // 
            // chkMobile
            // 
            this.chkMobile.AutoSize = true;
            this.chkMobile.Location = new System.Drawing.Point(219, 184);
            this.chkMobile.Name = "chkMobile";
            this.chkMobile.Size = new System.Drawing.Size(97, 17);
            this.chkMobile.TabIndex = 3;
            this.chkMobile.Text = "Mobile Number";
            this.chkMobile.UseVisualStyleBackColor = true;
            // 
            // chkMainTel
            // 
            this.chkMainTel.AutoSize = true;
            this.chkMainTel.Location = new System.Drawing.Point(219, 161);
            this.chkMainTel.Name = "chkMainTel";
            this.chkMainTel.Size = new System.Drawing.Size(106, 17);
            this.chkMainTel.TabIndex = 4;
            this.chkMainTel.Text = "Work Telephone";
            this.chkMainTel.UseVisualStyleBackColor = true;
            // 
            // chkHomeTel
            // 
            this.chkHomeTel.AutoSize = true;
            this.chkHomeTel.Location = new System.Drawing.Point(219, 138);
            this.chkHomeTel.Name = "chkHomeTel";
            this.chkHomeTel.Size = new System.Drawing.Size(108, 17);
            this.chkHomeTel.TabIndex = 5;
            this.chkHomeTel.Text = "Home Telephone";
            this.chkHomeTel.UseVisualStyleBackColor = true;
            // 
            // chkWorkEmail
            // 
            this.chkWorkEmail.AutoSize = true;
            this.chkWorkEmail.Location = new System.Drawing.Point(219, 115);
            this.chkWorkEmail.Name = "chkWorkEmail";
            this.chkWorkEmail.Size = new System.Drawing.Size(80, 17);
            this.chkWorkEmail.TabIndex = 6;
            this.chkWorkEmail.Text = "Work Email";
            this.chkWorkEmail.UseVisualStyleBackColor = true;
            // 
            // chkSurname
            // 
            this.chkSurname.AutoSize = true;
            this.chkSurname.Checked = true;
            this.chkSurname.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSurname.Enabled = false;
            this.chkSurname.Location = new System.Drawing.Point(40, 230);
            this.chkSurname.Name = "chkSurname";
            this.chkSurname.Size = new System.Drawing.Size(68, 17);
            this.chkSurname.TabIndex = 7;
            this.chkSurname.Text = "Surname";
            this.chkSurname.UseVisualStyleBackColor = true;
            // 
            // chkTitle
            // 
            this.chkTitle.AutoSize = true;
            this.chkTitle.Checked = true;
            this.chkTitle.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTitle.Enabled = false;
            this.chkTitle.Location = new System.Drawing.Point(40, 184);
            this.chkTitle.Name = "chkTitle";
            this.chkTitle.Size = new System.Drawing.Size(46, 17);
            this.chkTitle.TabIndex = 8;
            this.chkTitle.Text = "Title";
            this.chkTitle.UseVisualStyleBackColor = true;
            // 
            // chkAddressee
            // 
            this.chkAddressee.AutoSize = true;
            this.chkAddressee.Checked = true;
            this.chkAddressee.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAddressee.Enabled = false;
            this.chkAddressee.Location = new System.Drawing.Point(219, 69);
            this.chkAddressee.Name = "chkAddressee";
            this.chkAddressee.Size = new System.Drawing.Size(76, 17);
            this.chkAddressee.TabIndex = 9;
            this.chkAddressee.Text = "Addressee";
            this.chkAddressee.UseVisualStyleBackColor = true;
            // 
            // chkRelationship
            // 
            this.chkRelationship.AutoSize = true;
            this.chkRelationship.Checked = true;
            this.chkRelationship.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRelationship.Enabled = false;
            this.chkRelationship.Location = new System.Drawing.Point(40, 115);
            this.chkRelationship.Name = "chkRelationship";
            this.chkRelationship.Size = new System.Drawing.Size(110, 17);
            this.chkRelationship.TabIndex = 10;
            this.chkRelationship.Text = "Child Relationship";
            this.chkRelationship.UseVisualStyleBackColor = true;
            // 
            // chkResponsibility
            // 
            this.chkResponsibility.AutoSize = true;
            this.chkResponsibility.Checked = true;
            this.chkResponsibility.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkResponsibility.Enabled = false;
            this.chkResponsibility.Location = new System.Drawing.Point(40, 138);
            this.chkResponsibility.Name = "chkResponsibility";
            this.chkResponsibility.Size = new System.Drawing.Size(132, 17);
            this.chkResponsibility.TabIndex = 11;
            this.chkResponsibility.Text = "Parental Responsibility";
            this.chkResponsibility.UseVisualStyleBackColor = true;
            // 
            // chkHomeEmail
            // 
            this.chkHomeEmail.AutoSize = true;
            this.chkHomeEmail.Location = new System.Drawing.Point(219, 92);
            this.chkHomeEmail.Name = "chkHomeEmail";
            this.chkHomeEmail.Size = new System.Drawing.Size(82, 17);
            this.chkHomeEmail.TabIndex = 12;
            this.chkHomeEmail.Text = "Home Email";
            this.chkHomeEmail.UseVisualStyleBackColor = true;
            // 
            // chkForename
            // 
            this.chkForename.AutoSize = true;
            this.chkForename.Checked = true;
            this.chkForename.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkForename.Enabled = false;
            this.chkForename.Location = new System.Drawing.Point(40, 207);
            this.chkForename.Name = "chkForename";
            this.chkForename.Size = new System.Drawing.Size(73, 17);
            this.chkForename.TabIndex = 13;
            this.chkForename.Text = "Forename";
            this.chkForename.UseVisualStyleBackColor = true;
            // 
            // chkCourtOrder
            // 
            this.chkCourtOrder.AutoSize = true;
            this.chkCourtOrder.Checked = true;
            this.chkCourtOrder.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCourtOrder.Enabled = false;
            this.chkCourtOrder.Location = new System.Drawing.Point(40, 161);
            this.chkCourtOrder.Name = "chkCourtOrder";
            this.chkCourtOrder.Size = new System.Drawing.Size(80, 17);
            this.chkCourtOrder.TabIndex = 14;
            this.chkCourtOrder.Text = "Court Order";
            this.chkCourtOrder.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(160, 271);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 15;
            this.btnSave.Text = "OK";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(250, 271);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmParents
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(357, 310);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.chkCourtOrder);
            this.Controls.Add(this.chkForename);
            this.Controls.Add(this.chkHomeEmail);
            this.Controls.Add(this.chkResponsibility);
            this.Controls.Add(this.chkRelationship);
            this.Controls.Add(this.chkAddressee);
            this.Controls.Add(this.chkTitle);
            this.Controls.Add(this.chkSurname);
            this.Controls.Add(this.chkWorkEmail);
            this.Controls.Add(this.chkHomeTel);
            this.Controls.Add(this.chkMainTel);
            this.Controls.Add(this.chkMobile);
            this.Controls.Add(this.chkChildId);
            this.Controls.Add(this.chkId);
            this.Controls.Add(this.lblTitle);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmParents";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Parents";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.CheckBox chkId;
        private System.Windows.Forms.CheckBox chkChildId;
        private System.Windows.Forms.CheckBox chkMobile;
        private System.Windows.Forms.CheckBox chkMainTel;
        private System.Windows.Forms.CheckBox chkHomeTel;
        private System.Windows.Forms.CheckBox chkWorkEmail;
        private System.Windows.Forms.CheckBox chkSurname;
        private System.Windows.Forms.CheckBox chkTitle;
        private System.Windows.Forms.CheckBox chkAddressee;
        private System.Windows.Forms.CheckBox chkRelationship;
        private System.Windows.Forms.CheckBox chkResponsibility;
        private System.Windows.Forms.CheckBox chkHomeEmail;
        private System.Windows.Forms.CheckBox chkForename;
        private System.Windows.Forms.CheckBox chkCourtOrder;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
    }
}
