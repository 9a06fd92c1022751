namespace SIMSExtractorApp
{
    partial class frmOAuth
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtAuthorisationCode = new System.Windows.Forms.TextBox();
            this.pnlTokenRequired = new System.Windows.Forms.Panel();
            this.btnAuthoriseExtractor = new System.Windows.Forms.Button();
            this.lblStepThree = new System.Windows.Forms.Label();
            this.lblAuthorisationCode = new System.Windows.Forms.Label();
            this.lblStepTwo = new System.Windows.Forms.Label();
            this.lblStepOne = new System.Windows.Forms.Label();
            this.btnFrogConnect = new System.Windows.Forms.Button();
            this.pnlInvalidConsumer = new System.Windows.Forms.Panel();
            this.lblInvalidConsumerError = new System.Windows.Forms.Label();
            this.lblInvalidConsumer = new System.Windows.Forms.Label();
            this.pnlValid = new System.Windows.Forms.Panel();
            this.lblValid = new System.Windows.Forms.Label();
            this.lnkReset = new System.Windows.Forms.LinkLabel();
            this.pnlTokenRequired.SuspendLayout();
            this.pnlInvalidConsumer.SuspendLayout();
            this.pnlValid.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtAuthorisationCode
            // 
            this.txtAuthorisationCode.Location = new System.Drawing.Point(146, 80);
            this.txtAuthorisationCode.Name = "txtAuthorisationCode";
            this.txtAuthorisationCode.Size = new System.Drawing.Size(134, 20);
            this.txtAuthorisationCode.TabIndex = 0;
            // 
            // pnlTokenRequired
            // 
            this.pnlTokenRequired.Controls.Add(this.btnAuthoriseExtractor);
            this.pnlTokenRequired.Controls.Add(this.lblStepThree);
            this.pnlTokenRequired.Controls.Add(this.lblAuthorisationCode);
            this.pnlTokenRequired.Controls.Add(this.lblStepTwo);
            this.pnlTokenRequired.Controls.Add(this.lblStepOne);
            this.pnlTokenRequired.Controls.Add(this.btnFrogConnect);
            this.pnlTokenRequired.Controls.Add(this.txtAuthorisationCode);
            this.pnlTokenRequired.Location = new System.Drawing.Point(12, 12);
            this.pnlTokenRequired.Name = "pnlTokenRequired";
            this.pnlTokenRequired.Size = new System.Drawing.Size(528, 169);
            this.pnlTokenRequired.TabIndex = 1;
            // 
            // btnAuthoriseExtractor
            // 
            this.btnAuthoriseExtractor.Location = new System.Drawing.Point(146, 119);
            this.btnAuthoriseExtractor.Name = "btnAuthoriseExtractor";
            this.btnAuthoriseExtractor.Size = new System.Drawing.Size(166, 23);
            this.btnAuthoriseExtractor.TabIndex = 6;
            this.btnAuthoriseExtractor.Text = "Authorise Sims Extractor";
            this.btnAuthoriseExtractor.UseVisualStyleBackColor = true;
            this.btnAuthoriseExtractor.Click += new System.EventHandler(this.btnAuthoriseExtractor_Click);
            // 
            // lblStepThree
            // 
            this.lblStepThree.AutoSize = true;
            this.lblStepThree.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStepThree.Location = new System.Drawing.Point(19, 122);
            this.lblStepThree.Name = "lblStepThree";
            this.lblStepThree.Size = new System.Drawing.Size(48, 16);
            this.lblStepThree.TabIndex = 5;
            this.lblStepThree.Text = "Step 3";
            // 
            // lblAuthorisationCode
            // 
            this.lblAuthorisationCode.AutoSize = true;
            this.lblAuthorisationCode.Location = new System.Drawing.Point(143, 64);
            this.lblAuthorisationCode.Name = "lblAuthorisationCode";
            this.lblAuthorisationCode.Size = new System.Drawing.Size(147, 13);
            this.lblAuthorisationCode.TabIndex = 4;
            this.lblAuthorisationCode.Text = "Enter your Authorisation Code";
            // 
            // lblStepTwo
            // 
            this.lblStepTwo.AutoSize = true;
            this.lblStepTwo.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStepTwo.Location = new System.Drawing.Point(19, 64);
            this.lblStepTwo.Name = "lblStepTwo";
            this.lblStepTwo.Size = new System.Drawing.Size(48, 16);
            this.lblStepTwo.TabIndex = 3;
            this.lblStepTwo.Text = "Step 2";
            // 
            // lblStepOne
            // 
            this.lblStepOne.AutoSize = true;
            this.lblStepOne.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStepOne.Location = new System.Drawing.Point(19, 24);
            this.lblStepOne.Name = "lblStepOne";
            this.lblStepOne.Size = new System.Drawing.Size(48, 16);
            this.lblStepOne.TabIndex = 2;
            this.lblStepOne.Text = "Step 1";
            // 
            // btnFrogConnect
            // 
            this.btnFrogConnect.Location = new System.Drawing.Point(146, 21);
            this.btnFrogConnect.Name = "btnFrogConnect";
            this.btnFrogConnect.Size = new System.Drawing.Size(134, 23);
            this.btnFrogConnect.TabIndex = 1;
            this.btnFrogConnect.Text = "Connect to Frog";
            this.btnFrogConnect.UseVisualStyleBackColor = true;
            this.btnFrogConnect.Click += new System.EventHandler(this.btnTokenLogin_Click);
            // 
            // pnlInvalidConsumer
            // 
            this.pnlInvalidConsumer.Controls.Add(this.lblInvalidConsumerError);
            this.pnlInvalidConsumer.Controls.Add(this.lblInvalidConsumer);
            this.pnlInvalidConsumer.Location = new System.Drawing.Point(12, 12);
            this.pnlInvalidConsumer.Name = "pnlInvalidConsumer";
            this.pnlInvalidConsumer.Size = new System.Drawing.Size(528, 169);
            this.pnlInvalidConsumer.TabIndex = 2;
            this.pnlInvalidConsumer.Visible = false;
            // 
            // lblInvalidConsumerError
            // 
            this.lblInvalidConsumerError.Location = new System.Drawing.Point(16, 40);
            this.lblInvalidConsumerError.Name = "lblInvalidConsumerError";
            this.lblInvalidConsumerError.Size = new System.Drawing.Size(501, 114);
            this.lblInvalidConsumerError.TabIndex = 1;
            this.lblInvalidConsumerError.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblInvalidConsumer
            // 
            this.lblInvalidConsumer.AutoSize = true;
            this.lblInvalidConsumer.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInvalidConsumer.ForeColor = System.Drawing.Color.Red;
            this.lblInvalidConsumer.Location = new System.Drawing.Point(172, 11);
            this.lblInvalidConsumer.Name = "lblInvalidConsumer";
            this.lblInvalidConsumer.Size = new System.Drawing.Size(197, 20);
            this.lblInvalidConsumer.TabIndex = 0;
            this.lblInvalidConsumer.Text = "Error: Invalid Consumer";
            // 
            // pnlValid
            // 
            this.pnlValid.Controls.Add(this.lnkReset);
            this.pnlValid.Controls.Add(this.lblValid);
            this.pnlValid.Location = new System.Drawing.Point(12, 12);
            this.pnlValid.Name = "pnlValid";
            this.pnlValid.Size = new System.Drawing.Size(528, 169);
            this.pnlValid.TabIndex = 3;
            // 
            // lblValid
            // 
            this.lblValid.AutoSize = true;
            this.lblValid.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValid.ForeColor = System.Drawing.Color.Green;
            this.lblValid.Location = new System.Drawing.Point(151, 64);
            this.lblValid.Name = "lblValid";
            this.lblValid.Size = new System.Drawing.Size(236, 20);
            this.lblValid.TabIndex = 1;
            this.lblValid.Text = "Sims Extractor is Authorised";
            // 
            // lnkReset
            // 
            this.lnkReset.AutoSize = true;
            this.lnkReset.Location = new System.Drawing.Point(11, 140);
            this.lnkReset.Name = "lnkReset";
            this.lnkReset.Size = new System.Drawing.Size(99, 13);
            this.lnkReset.TabIndex = 3;
            this.lnkReset.TabStop = true;
            this.lnkReset.Text = "Reset Authorization";
            this.lnkReset.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkReset_LinkClicked);
            // 
            // frmOAuth
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(554, 207);
            this.Controls.Add(this.pnlValid);
            this.Controls.Add(this.pnlInvalidConsumer);
            this.Controls.Add(this.pnlTokenRequired);
            this.Name = "frmOAuth";
            this.Text = "OAuth";
            this.pnlTokenRequired.ResumeLayout(false);
            this.pnlTokenRequired.PerformLayout();
            this.pnlInvalidConsumer.ResumeLayout(false);
            this.pnlInvalidConsumer.PerformLayout();
            this.pnlValid.ResumeLayout(false);
            this.pnlValid.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox txtAuthorisationCode;
        private System.Windows.Forms.Panel pnlTokenRequired;
        private System.Windows.Forms.Panel pnlInvalidConsumer;
        private System.Windows.Forms.Label lblInvalidConsumerError;
        private System.Windows.Forms.Label lblInvalidConsumer;
        private System.Windows.Forms.Button btnFrogConnect;
        private System.Windows.Forms.Label lblStepOne;
        private System.Windows.Forms.Button btnAuthoriseExtractor;
        private System.Windows.Forms.Label lblStepThree;
        private System.Windows.Forms.Label lblAuthorisationCode;
        private System.Windows.Forms.Label lblStepTwo;
        private System.Windows.Forms.Panel pnlValid;
        private System.Windows.Forms.Label lblValid;
        private System.Windows.Forms.LinkLabel lnkReset;
    }
}
