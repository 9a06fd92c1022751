/*
 * Implements a settings dialog that reads the MISExtractor.Global singleton into its controls in
 * the constructor, lets the user switch between overlapping panels through a tree view, and writes
 * the edited values back to the same singleton when OK is pressed. Most values are copied back
 * only in btnSave_Click. The attendance summary choice is the exception: it is written to the
 * singleton as soon as either radio button changes. The extractor version is read from
 * SIMSExtractorLibrary.Global instead.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;

namespace SIMSExtractorApp
{
	public class frmSettings : Form
	{
		#region Properties

		private System.Windows.Forms.TreeView trvMain;
		private System.Windows.Forms.Panel pnlPrevious;
		private Panel pnlBasic;
		private Panel pnlSettings;
		private GroupBox groupSettings;
		private Label lblBypass;
		private Label lblSSL;
		private Label lblSave;
		private Label xlblHistoricalAttendance;
		private CheckBox chkBypassProxy;
		private CheckBox chkUseSSL;
		private CheckBox chkHistoricalAtt;
		private CheckBox chkSave;
		private Button btnSave;
		private Button btnCancel;
		private Label xlblSimsLocation;
		private Label xlblFrogServer;
		private Label xlblUsername;
		private Label lblLastRun;
		private GroupBox groupSims;
		private Label xlblSimsVersion;
		private GroupBox groupFrogServer;
		private GroupBox groupExtractor;
		private Label xlblPPELicense;
		private Label xlblValidated;
		private Label lblExtVersion;
		private Label xlblExtVersion;
		private GroupBox groupLastRun;
		private Label lblFrogServerValidated;
		private Label lblFrogServer;
		private Label lblSimsUsername;
		private Label lblSimsLocation;
		private Label lblSimsVersion;
		private Label lblPPELicense;
		private System.ComponentModel.IContainer components;
		private Panel pnlAdmin;
		private Panel pnlSchedules;
		private GroupBox groupSchedules;
		private GroupBox groupOptions;
		/// <summary>
		/// Both attendance summary radio buttons sit in groupOptions, so WinForms keeps at most one
		/// of them checked at a time.
		/// </summary>
		private RadioButton radAttendanceSummaryReport;
		private RadioButton radAttendanceSummaryCode;
		private Label lblAttendanceSummary;
		private GroupBox groupBox1;
		private CheckBox chkMaster;
		private CheckBox chkMerge;
        private CheckBox chkUSDateFormat;
        private GroupBox groupBox2;
        /// <summary>
        /// Both behaviour combos are DropDownList style with six fixed items, "All" through "6
        /// Months", and the constructor switches rely on that item order.
        /// </summary>
        private ComboBox cb_posBehFrom;
        private Label label1;
        private ComboBox cb_negBehFrom;
        private Label label2;
        private GroupBox gpDocuments;
        private CheckBox chkDocumentStatus;
		#endregion

		#region Constructor

		public frmSettings()
		{
			InitializeComponent();

			// Runs before any control is filled, and so before ValidServer and
			// ValidParentalEngagement are read for the labels at the end of the constructor.
			MISExtractor.Global.Get().ServerValidation();
			
			chkBypassProxy.Checked = MISExtractor.Global.Get().BypassProxy;
			chkHistoricalAtt.Checked = MISExtractor.Global.Get().HistoricalAttendance;
			chkUseSSL.Checked = MISExtractor.Global.Get().UseSSL;
			chkUSDateFormat.Checked = MISExtractor.Global.Get().UseUSDateFormat;
			chkSave.Checked = MISExtractor.Global.Get().SaveThrowFile;
			chkMerge.Checked = MISExtractor.Global.Get().Merge;
			chkMaster.Checked = MISExtractor.Global.Get().MergeMaster;
            chkDocumentStatus.Checked = MISExtractor.Global.Get().ExtractEmptyDocumentStatus;
			lblSimsLocation.Text = MISExtractor.Global.Get().SimsLocation;
			lblSimsUsername.Text = MISExtractor.Global.Get().UserID;
			// Setting these fires the CheckedChanged handlers. Each handler stores
			// radAttendanceSummaryCode.Checked, so loading writes back the value that was just
			// read.
			radAttendanceSummaryCode.Checked = MISExtractor.Global.Get().UseAttendanceSummaryCode;
			radAttendanceSummaryReport.Checked = !MISExtractor.Global.Get().UseAttendanceSummaryCode;

            // Accepts both the compact form ("1week") and the spaced form ("1 Week"). btnSave
            // stores the spaced item text, so "3months" maps to index 4 and is saved back as "3
            // Months". A null or unknown value falls to default and selects "All".
            switch (MISExtractor.Global.Get().PositiveBehaviourFrom)
            {
                case "1week":
                case "1 Week":
                    cb_posBehFrom.SelectedIndex = 1;
                    break;
                case "2weeks":
                case "2 Weeks":
                    cb_posBehFrom.SelectedIndex = 2;
                    break;
                case "1month":
                case "1 Month":
                    cb_posBehFrom.SelectedIndex = 3;
                    break;
                case "3months":
                case "3 Months":
                    cb_posBehFrom.SelectedIndex = 4;
                    break;
                case "6months":
                case "6 Months":
                    cb_posBehFrom.SelectedIndex = 5;
                    break;
                default:
                    cb_posBehFrom.SelectedIndex = 0;
                    break;
            }

            // Uses the same mapping as the positive combo, so any change to the item list must be
            // made in both switches.
            switch (MISExtractor.Global.Get().NegativeBehaviourFrom)
            {
                case "1week":
                case "1 Week":
                    cb_negBehFrom.SelectedIndex = 1;
                    break;
                case "2weeks":
                case "2 Weeks":
                    cb_negBehFrom.SelectedIndex = 2;
                    break;
                case "1month":
                case "1 Month":
                    cb_negBehFrom.SelectedIndex = 3;
                    break;
                case "3months":
                case "3 Months":
                    cb_negBehFrom.SelectedIndex = 4;
                    break;
                case "6months":
                case "6 Months":
                    cb_negBehFrom.SelectedIndex = 5;
                    break;
                default:
                    cb_negBehFrom.SelectedIndex = 0;
                    break;
            }

			// If reading the version throws, the label keeps its designer text.
			try
			{
				lblExtVersion.Text = SIMSExtractorLibrary.Global.Get().VersionNumber;
			}
			catch
			{
			}

			lblFrogServer.Text = "http://" + MISExtractor.Global.Get().FrogServer;
			// bool.ToString shows "True" or "False".
			lblFrogServerValidated.Text = MISExtractor.Global.Get().ValidServer.ToString();
			lblPPELicense.Text = MISExtractor.Global.Get().ValidParentalEngagement.ToString();
        }

		#endregion
		
		#region Hide all Panels

		/// <summary>
		/// All five panels occupy the same area to the right of the tree, so every one is hidden
		/// before a single panel is shown.
		/// </summary>
		private void hidePanels()
		{
			pnlBasic.Visible = false;
			pnlPrevious.Visible = false;
			pnlSettings.Visible = false;
			pnlSchedules.Visible = false;
			pnlAdmin.Visible = false;
		}

		#endregion

		#region Tree Node Select

		private void trvMain_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			hidePanels();

			// Matches on the node's Name, not its Text. A name with no case leaves every panel
			// hidden.
			switch (e.Node.Name)
			{
				case "nodeBasic":
					this.pnlBasic.Visible = true;
					break;
				case "nodeLastExtract":
					this.pnlPrevious.Visible = true;
					break;
				case "nodeSettings":
					this.pnlSettings.Visible = true;
					break;
				case "nodeAdmin":
					this.pnlAdmin.Visible = true;
					break;
				case "nodeSchedules":
					this.pnlSchedules.Visible = true;
					break;
				default:
					break;
			}
		}

		#endregion
		#region Button Clicks

		/// <summary>
		/// SelectedItem cannot be null here because the constructor always sets index 0 to 5 and
		/// DropDownList allows no free text. The location, username and attendance summary are not
		/// written in this method.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			MISExtractor.Global.Get().BypassProxy = chkBypassProxy.Checked;
			MISExtractor.Global.Get().HistoricalAttendance = chkHistoricalAtt.Checked;
			MISExtractor.Global.Get().UseSSL = chkUseSSL.Checked;
			MISExtractor.Global.Get().UseUSDateFormat = chkUSDateFormat.Checked;
            MISExtractor.Global.Get().SaveThrowFile = chkSave.Checked;
            MISExtractor.Global.Get().Merge = chkMerge.Checked;
			MISExtractor.Global.Get().MergeMaster = chkMaster.Checked;
            MISExtractor.Global.Get().ExtractEmptyDocumentStatus = chkDocumentStatus.Checked;
            MISExtractor.Global.Get().PositiveBehaviourFrom = cb_posBehFrom.SelectedItem.ToString();
            MISExtractor.Global.Get().NegativeBehaviourFrom = cb_negBehFrom.SelectedItem.ToString();
			this.Close();
		}

		/// <summary>
		/// Closes without copying the checkbox or combo values, but an attendance summary change
		/// has already been stored by the radio handlers.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void radAttendanceSummaryCode_CheckedChanged(object sender, EventArgs e)
		{
			// Switching between the radio buttons fires this handler and the Report handler. Both
			// store Code's state, so the final value is the same whichever fires last.
			MISExtractor.Global.Get().UseAttendanceSummaryCode = radAttendanceSummaryCode.Checked;
		}

		private void radAttendanceSummaryReport_CheckedChanged(object sender, EventArgs e)
		{
			MISExtractor.Global.Get().UseAttendanceSummaryCode = radAttendanceSummaryCode.Checked;
		}
		#endregion
		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Components are released only on an explicit dispose, and the base class is always
			// called so the form's own handles are freed.
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Designer Generated Code
		
		#region InitializeComponent
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Basic Information");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Settings");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Admin");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSettings));
            this.chkBypassProxy = new System.Windows.Forms.CheckBox();
            this.chkUseSSL = new System.Windows.Forms.CheckBox();
            this.chkHistoricalAtt = new System.Windows.Forms.CheckBox();
            this.chkSave = new System.Windows.Forms.CheckBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.xlblSimsLocation = new System.Windows.Forms.Label();
            this.xlblFrogServer = new System.Windows.Forms.Label();
            this.xlblUsername = new System.Windows.Forms.Label();
            this.lblLastRun = new System.Windows.Forms.Label();
            this.trvMain = new System.Windows.Forms.TreeView();
            this.pnlPrevious = new System.Windows.Forms.Panel();
            this.groupLastRun = new System.Windows.Forms.GroupBox();
            this.pnlBasic = new System.Windows.Forms.Panel();
            this.groupFrogServer = new System.Windows.Forms.GroupBox();
            this.lblPPELicense = new System.Windows.Forms.Label();
            this.lblFrogServerValidated = new System.Windows.Forms.Label();
            this.lblFrogServer = new System.Windows.Forms.Label();
            this.xlblPPELicense = new System.Windows.Forms.Label();
            this.xlblValidated = new System.Windows.Forms.Label();
            this.groupExtractor = new System.Windows.Forms.GroupBox();
            this.lblExtVersion = new System.Windows.Forms.Label();
            this.xlblExtVersion = new System.Windows.Forms.Label();
            this.groupSims = new System.Windows.Forms.GroupBox();
            this.lblSimsUsername = new System.Windows.Forms.Label();
            this.lblSimsLocation = new System.Windows.Forms.Label();
            this.lblSimsVersion = new System.Windows.Forms.Label();
            this.xlblSimsVersion = new System.Windows.Forms.Label();
            this.pnlSettings = new System.Windows.Forms.Panel();
            this.groupSettings = new System.Windows.Forms.GroupBox();
            this.lblSSL = new System.Windows.Forms.Label();
            this.lblSave = new System.Windows.Forms.Label();
            this.xlblHistoricalAttendance = new System.Windows.Forms.Label();
            this.lblBypass = new System.Windows.Forms.Label();
            this.pnlAdmin = new System.Windows.Forms.Panel();
            this.gpDocuments = new System.Windows.Forms.GroupBox();
            this.chkDocumentStatus = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cb_negBehFrom = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cb_posBehFrom = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkMaster = new System.Windows.Forms.CheckBox();
            this.chkMerge = new System.Windows.Forms.CheckBox();
            this.groupOptions = new System.Windows.Forms.GroupBox();
            this.chkUSDateFormat = new System.Windows.Forms.CheckBox();
            this.radAttendanceSummaryReport = new System.Windows.Forms.RadioButton();
            this.radAttendanceSummaryCode = new System.Windows.Forms.RadioButton();
            this.lblAttendanceSummary = new System.Windows.Forms.Label();
            this.pnlSchedules = new System.Windows.Forms.Panel();
            this.groupSchedules = new System.Windows.Forms.GroupBox();
            this.pnlPrevious.SuspendLayout();
            this.groupLastRun.SuspendLayout();
            this.pnlBasic.SuspendLayout();
            this.groupFrogServer.SuspendLayout();
            this.groupExtractor.SuspendLayout();
            this.groupSims.SuspendLayout();
            this.pnlSettings.SuspendLayout();
            this.groupSettings.SuspendLayout();
            this.pnlAdmin.SuspendLayout();
            this.gpDocuments.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupOptions.SuspendLayout();
            this.pnlSchedules.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkBypassProxy
            // 
            this.chkBypassProxy.AutoSize = true;
            this.chkBypassProxy.Location = new System.Drawing.Point(33, 30);
            this.chkBypassProxy.Name = "chkBypassProxy";
            this.chkBypassProxy.Size = new System.Drawing.Size(89, 17);
            this.chkBypassProxy.TabIndex = 0;
            this.chkBypassProxy.Text = "Bypass Proxy";
            this.chkBypassProxy.UseVisualStyleBackColor = true;
            // 
            // chkUseSSL
            // 
            this.chkUseSSL.AutoSize = true;
            this.chkUseSSL.Location = new System.Drawing.Point(33, 260);
            this.chkUseSSL.Name = "chkUseSSL";
            this.chkUseSSL.Size = new System.Drawing.Size(68, 17);
            this.chkUseSSL.TabIndex = 1;
            this.chkUseSSL.Text = "Use SSL";
            this.chkUseSSL.UseVisualStyleBackColor = true;
            // 
            // chkHistoricalAtt
            // 
            this.chkHistoricalAtt.AutoSize = true;
            this.chkHistoricalAtt.Location = new System.Drawing.Point(33, 105);
            this.chkHistoricalAtt.Name = "chkHistoricalAtt";
            this.chkHistoricalAtt.Size = new System.Drawing.Size(163, 17);
            this.chkHistoricalAtt.TabIndex = 2;
            this.chkHistoricalAtt.Text = "Extract Historical Attendance";
            this.chkHistoricalAtt.UseVisualStyleBackColor = true;
            // 
            // chkSave
            // 
            this.chkSave.AutoSize = true;
            this.chkSave.Location = new System.Drawing.Point(33, 178);
            this.chkSave.Name = "chkSave";
            this.chkSave.Size = new System.Drawing.Size(130, 17);
            this.chkSave.TabIndex = 3;
            this.chkSave.Text = "Save File after Extract";
            this.chkSave.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(551, 435);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 5;
            this.btnSave.Text = "OK";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(645, 435);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // xlblSimsLocation
            // 
            this.xlblSimsLocation.AutoSize = true;
            this.xlblSimsLocation.Location = new System.Drawing.Point(39, 50);
            this.xlblSimsLocation.Name = "xlblSimsLocation";
            this.xlblSimsLocation.Size = new System.Drawing.Size(48, 13);
            this.xlblSimsLocation.TabIndex = 7;
            this.xlblSimsLocation.Text = "Location";
            // 
            // xlblFrogServer
            // 
            this.xlblFrogServer.AutoSize = true;
            this.xlblFrogServer.Location = new System.Drawing.Point(39, 25);
            this.xlblFrogServer.Name = "xlblFrogServer";
            this.xlblFrogServer.Size = new System.Drawing.Size(62, 13);
            this.xlblFrogServer.TabIndex = 8;
            this.xlblFrogServer.Text = "Frog Server";
            // 
            // xlblUsername
            // 
            this.xlblUsername.AutoSize = true;
            this.xlblUsername.Location = new System.Drawing.Point(39, 75);
            this.xlblUsername.Name = "xlblUsername";
            this.xlblUsername.Size = new System.Drawing.Size(55, 13);
            this.xlblUsername.TabIndex = 9;
            this.xlblUsername.Text = "Username";
            // 
            // lblLastRun
            // 
            this.lblLastRun.AutoSize = true;
            this.lblLastRun.Location = new System.Drawing.Point(20, 40);
            this.lblLastRun.Name = "lblLastRun";
            this.lblLastRun.Size = new System.Drawing.Size(50, 13);
            this.lblLastRun.TabIndex = 10;
            this.lblLastRun.Text = "Last Run";
            // 
            // trvMain
            // 
            this.trvMain.Location = new System.Drawing.Point(10, 10);
            this.trvMain.Name = "trvMain";
            treeNode1.Name = "nodeBasic";
            treeNode1.Text = "Basic Information";
            treeNode2.Name = "nodeSettings";
            treeNode2.Text = "Settings";
            treeNode3.Name = "nodeAdmin";
            treeNode3.Text = "Admin";
            this.trvMain.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3});
            this.trvMain.Size = new System.Drawing.Size(180, 400);
            this.trvMain.TabIndex = 11;
            this.trvMain.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvMain_AfterSelect);
            // 
            // pnlPrevious
            // 
            this.pnlPrevious.BackColor = System.Drawing.Color.White;
            this.pnlPrevious.Controls.Add(this.groupLastRun);
            this.pnlPrevious.Location = new System.Drawing.Point(220, 10);
            this.pnlPrevious.Name = "pnlPrevious";
            this.pnlPrevious.Size = new System.Drawing.Size(500, 400);
            this.pnlPrevious.TabIndex = 12;
            this.pnlPrevious.Visible = false;
            // 
            // groupLastRun
            // 
            this.groupLastRun.Controls.Add(this.lblLastRun);
            this.groupLastRun.Location = new System.Drawing.Point(0, 0);
            this.groupLastRun.Name = "groupLastRun";
            this.groupLastRun.Size = new System.Drawing.Size(475, 200);
            this.groupLastRun.TabIndex = 11;
            this.groupLastRun.TabStop = false;
            this.groupLastRun.Text = "Last Run";
            // 
            // pnlBasic
            // 
            this.pnlBasic.AutoScroll = true;
            this.pnlBasic.Controls.Add(this.groupFrogServer);
            this.pnlBasic.Controls.Add(this.groupExtractor);
            this.pnlBasic.Controls.Add(this.groupSims);
            this.pnlBasic.Location = new System.Drawing.Point(220, 10);
            this.pnlBasic.Name = "pnlBasic";
            this.pnlBasic.Size = new System.Drawing.Size(500, 400);
            this.pnlBasic.TabIndex = 13;
            // 
            // groupFrogServer
            // 
            this.groupFrogServer.Controls.Add(this.lblPPELicense);
            this.groupFrogServer.Controls.Add(this.lblFrogServerValidated);
            this.groupFrogServer.Controls.Add(this.lblFrogServer);
            this.groupFrogServer.Controls.Add(this.xlblPPELicense);
            this.groupFrogServer.Controls.Add(this.xlblValidated);
            this.groupFrogServer.Controls.Add(this.xlblFrogServer);
            this.groupFrogServer.Location = new System.Drawing.Point(0, 190);
            this.groupFrogServer.Name = "groupFrogServer";
            this.groupFrogServer.Size = new System.Drawing.Size(475, 105);
            this.groupFrogServer.TabIndex = 12;
            this.groupFrogServer.TabStop = false;
            this.groupFrogServer.Text = "Frog Server";
            // 
            // lblPPELicense
            // 
            this.lblPPELicense.AutoSize = true;
            this.lblPPELicense.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPPELicense.Location = new System.Drawing.Point(160, 75);
            this.lblPPELicense.Name = "lblPPELicense";
            this.lblPPELicense.Size = new System.Drawing.Size(41, 13);
            this.lblPPELicense.TabIndex = 13;
            this.lblPPELicense.Text = "label1";
            // 
            // lblFrogServerValidated
            // 
            this.lblFrogServerValidated.AutoSize = true;
            this.lblFrogServerValidated.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFrogServerValidated.Location = new System.Drawing.Point(160, 50);
            this.lblFrogServerValidated.Name = "lblFrogServerValidated";
            this.lblFrogServerValidated.Size = new System.Drawing.Size(41, 13);
            this.lblFrogServerValidated.TabIndex = 12;
            this.lblFrogServerValidated.Text = "label8";
            // 
            // lblFrogServer
            // 
            this.lblFrogServer.AutoSize = true;
            this.lblFrogServer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFrogServer.Location = new System.Drawing.Point(160, 25);
            this.lblFrogServer.Name = "lblFrogServer";
            this.lblFrogServer.Size = new System.Drawing.Size(41, 13);
            this.lblFrogServer.TabIndex = 11;
            this.lblFrogServer.Text = "label7";
            // 
            // xlblPPELicense
            // 
            this.xlblPPELicense.AutoSize = true;
            this.xlblPPELicense.Location = new System.Drawing.Point(39, 75);
            this.xlblPPELicense.Name = "xlblPPELicense";
            this.xlblPPELicense.Size = new System.Drawing.Size(68, 13);
            this.xlblPPELicense.TabIndex = 10;
            this.xlblPPELicense.Text = "PPE License";
            // 
            // xlblValidated
            // 
            this.xlblValidated.AutoSize = true;
            this.xlblValidated.Location = new System.Drawing.Point(39, 50);
            this.xlblValidated.Name = "xlblValidated";
            this.xlblValidated.Size = new System.Drawing.Size(51, 13);
            this.xlblValidated.TabIndex = 9;
            this.xlblValidated.Text = "Validated";
            // 
            // groupExtractor
            // 
            this.groupExtractor.Controls.Add(this.lblExtVersion);
            this.groupExtractor.Controls.Add(this.xlblExtVersion);
            this.groupExtractor.Location = new System.Drawing.Point(0, 120);
            this.groupExtractor.Name = "groupExtractor";
            this.groupExtractor.Size = new System.Drawing.Size(475, 55);
            this.groupExtractor.TabIndex = 11;
            this.groupExtractor.TabStop = false;
            this.groupExtractor.Text = "Extractor";
            // 
            // lblExtVersion
            // 
            this.lblExtVersion.AutoSize = true;
            this.lblExtVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExtVersion.Location = new System.Drawing.Point(160, 25);
            this.lblExtVersion.Name = "lblExtVersion";
            this.lblExtVersion.Size = new System.Drawing.Size(41, 13);
            this.lblExtVersion.TabIndex = 12;
            this.lblExtVersion.Text = "label5";
            // 
            // xlblExtVersion
            // 
            this.xlblExtVersion.AutoSize = true;
            this.xlblExtVersion.Location = new System.Drawing.Point(39, 25);
            this.xlblExtVersion.Name = "xlblExtVersion";
            this.xlblExtVersion.Size = new System.Drawing.Size(42, 13);
            this.xlblExtVersion.TabIndex = 10;
            this.xlblExtVersion.Text = "Version";
            // 
            // groupSims
            // 
            this.groupSims.Controls.Add(this.lblSimsUsername);
            this.groupSims.Controls.Add(this.lblSimsLocation);
            this.groupSims.Controls.Add(this.lblSimsVersion);
            this.groupSims.Controls.Add(this.xlblSimsVersion);
            this.groupSims.Controls.Add(this.xlblUsername);
            this.groupSims.Controls.Add(this.xlblSimsLocation);
            this.groupSims.Location = new System.Drawing.Point(0, 0);
            this.groupSims.Name = "groupSims";
            this.groupSims.Size = new System.Drawing.Size(475, 105);
            this.groupSims.TabIndex = 10;
            this.groupSims.TabStop = false;
            this.groupSims.Text = "Sims";
            // 
            // lblSimsUsername
            // 
            this.lblSimsUsername.AutoSize = true;
            this.lblSimsUsername.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSimsUsername.Location = new System.Drawing.Point(160, 75);
            this.lblSimsUsername.Name = "lblSimsUsername";
            this.lblSimsUsername.Size = new System.Drawing.Size(41, 13);
            this.lblSimsUsername.TabIndex = 12;
            this.lblSimsUsername.Text = "label4";
            // 
            // lblSimsLocation
            // 
            this.lblSimsLocation.AutoSize = true;
            this.lblSimsLocation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSimsLocation.Location = new System.Drawing.Point(160, 50);
            this.lblSimsLocation.Name = "lblSimsLocation";
            this.lblSimsLocation.Size = new System.Drawing.Size(41, 13);
            this.lblSimsLocation.TabIndex = 11;
            this.lblSimsLocation.Text = "label3";
            // 
            // lblSimsVersion
            // 
            this.lblSimsVersion.AutoSize = true;
            this.lblSimsVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSimsVersion.Location = new System.Drawing.Point(160, 25);
            this.lblSimsVersion.Name = "lblSimsVersion";
            this.lblSimsVersion.Size = new System.Drawing.Size(0, 13);
            this.lblSimsVersion.TabIndex = 10;
            // 
            // xlblSimsVersion
            // 
            this.xlblSimsVersion.AutoSize = true;
            this.xlblSimsVersion.Location = new System.Drawing.Point(39, 25);
            this.xlblSimsVersion.Name = "xlblSimsVersion";
            this.xlblSimsVersion.Size = new System.Drawing.Size(42, 13);
            this.xlblSimsVersion.TabIndex = 8;
            this.xlblSimsVersion.Text = "Version";
            // 
            // pnlSettings
            // 
            this.pnlSettings.Controls.Add(this.groupSettings);
            this.pnlSettings.Location = new System.Drawing.Point(210, 10);
            this.pnlSettings.Name = "pnlSettings";
            this.pnlSettings.Size = new System.Drawing.Size(500, 400);
            this.pnlSettings.TabIndex = 14;
            this.pnlSettings.Visible = false;
            // 
            // groupSettings
            // 
            this.groupSettings.Controls.Add(this.lblSSL);
            this.groupSettings.Controls.Add(this.lblSave);
            this.groupSettings.Controls.Add(this.xlblHistoricalAttendance);
            this.groupSettings.Controls.Add(this.lblBypass);
            this.groupSettings.Controls.Add(this.chkBypassProxy);
            this.groupSettings.Controls.Add(this.chkUseSSL);
            this.groupSettings.Controls.Add(this.chkSave);
            this.groupSettings.Controls.Add(this.chkHistoricalAtt);
            this.groupSettings.Location = new System.Drawing.Point(0, 0);
            this.groupSettings.Name = "groupSettings";
            this.groupSettings.Size = new System.Drawing.Size(475, 342);
            this.groupSettings.TabIndex = 4;
            this.groupSettings.TabStop = false;
            this.groupSettings.Text = "Settings";
            // 
            // lblSSL
            // 
            this.lblSSL.AutoSize = true;
            this.lblSSL.Location = new System.Drawing.Point(33, 280);
            this.lblSSL.MaximumSize = new System.Drawing.Size(425, 0);
            this.lblSSL.Name = "lblSSL";
            this.lblSSL.Size = new System.Drawing.Size(425, 39);
            this.lblSSL.TabIndex = 7;
            this.lblSSL.Text = resources.GetString("lblSSL.Text");
            // 
            // lblSave
            // 
            this.lblSave.AutoSize = true;
            this.lblSave.Location = new System.Drawing.Point(33, 198);
            this.lblSave.MaximumSize = new System.Drawing.Size(425, 0);
            this.lblSave.Name = "lblSave";
            this.lblSave.Size = new System.Drawing.Size(413, 26);
            this.lblSave.TabIndex = 6;
            this.lblSave.Text = "For security the information extracted from Sims is not saved locally. This box h" +
                "owever checking this box will save the information locally in an Xml file.";
            // 
            // xlblHistoricalAttendance
            // 
            this.xlblHistoricalAttendance.AutoSize = true;
            this.xlblHistoricalAttendance.Location = new System.Drawing.Point(33, 125);
            this.xlblHistoricalAttendance.Name = "xlblHistoricalAttendance";
            this.xlblHistoricalAttendance.Size = new System.Drawing.Size(203, 13);
            this.xlblHistoricalAttendance.TabIndex = 5;
            this.xlblHistoricalAttendance.Text = "Extracts historical attendance information.";
            // 
            // lblBypass
            // 
            this.lblBypass.AutoSize = true;
            this.lblBypass.Location = new System.Drawing.Point(33, 54);
            this.lblBypass.MaximumSize = new System.Drawing.Size(425, 26);
            this.lblBypass.Name = "lblBypass";
            this.lblBypass.Size = new System.Drawing.Size(415, 26);
            this.lblBypass.TabIndex = 4;
            this.lblBypass.Text = "The Sims Extractor may have trouble send information to the Frog Server if you ha" +
                "ve a proxy server configured. Checking this box will bypass the proxy.";
            // 
            // pnlAdmin
            // 
            this.pnlAdmin.Controls.Add(this.gpDocuments);
            this.pnlAdmin.Controls.Add(this.groupBox2);
            this.pnlAdmin.Controls.Add(this.groupBox1);
            this.pnlAdmin.Controls.Add(this.groupOptions);
            this.pnlAdmin.Location = new System.Drawing.Point(210, 10);
            this.pnlAdmin.Name = "pnlAdmin";
            this.pnlAdmin.Size = new System.Drawing.Size(500, 400);
            this.pnlAdmin.TabIndex = 15;
            this.pnlAdmin.Visible = false;
            // 
            // gpDocuments
            // 
            this.gpDocuments.Controls.Add(this.chkDocumentStatus);
            this.gpDocuments.Location = new System.Drawing.Point(1, 302);
            this.gpDocuments.Name = "gpDocuments";
            this.gpDocuments.Size = new System.Drawing.Size(475, 69);
            this.gpDocuments.TabIndex = 7;
            this.gpDocuments.TabStop = false;
            this.gpDocuments.Text = "Documents";
            // 
            // chkDocumentStatus
            // 
            this.chkDocumentStatus.AutoSize = true;
            this.chkDocumentStatus.Location = new System.Drawing.Point(16, 34);
            this.chkDocumentStatus.Name = "chkDocumentStatus";
            this.chkDocumentStatus.Size = new System.Drawing.Size(186, 17);
            this.chkDocumentStatus.TabIndex = 1;
            this.chkDocumentStatus.Text = "Extract Documents with no Status";
            this.chkDocumentStatus.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cb_negBehFrom);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.cb_posBehFrom);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Location = new System.Drawing.Point(4, 198);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(471, 97);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Behaviour";
            // 
            // cb_negBehFrom
            // 
            this.cb_negBehFrom.FormattingEnabled = true;
            this.cb_negBehFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_negBehFrom.Items.AddRange(new object[] {
            "All",
            "1 Week",
            "2 Weeks",
            "1 Month",
            "3 Months",
            "6 Months"});
            this.cb_negBehFrom.Location = new System.Drawing.Point(86, 58);
            this.cb_negBehFrom.Name = "cb_negBehFrom";
            this.cb_negBehFrom.Size = new System.Drawing.Size(193, 21);
            this.cb_negBehFrom.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 63);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(50, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Negative";
            // 
            // cb_posBehFrom
            // 
            this.cb_posBehFrom.FormattingEnabled = true;
            this.cb_posBehFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_posBehFrom.Items.AddRange(new object[] {
            "All",
            "1 Week",
            "2 Weeks",
            "1 Month",
            "3 Months",
            "6 Months"});
            this.cb_posBehFrom.Location = new System.Drawing.Point(86, 26);
            this.cb_posBehFrom.Name = "cb_posBehFrom";
            this.cb_posBehFrom.Size = new System.Drawing.Size(193, 21);
            this.cb_posBehFrom.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Positive";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkMaster);
            this.groupBox1.Controls.Add(this.chkMerge);
            this.groupBox1.Location = new System.Drawing.Point(3, 125);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(475, 69);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Merge Files";
            // 
            // chkMaster
            // 
            this.chkMaster.AutoSize = true;
            this.chkMaster.Location = new System.Drawing.Point(138, 34);
            this.chkMaster.Name = "chkMaster";
            this.chkMaster.Size = new System.Drawing.Size(58, 17);
            this.chkMaster.TabIndex = 2;
            this.chkMaster.Text = "Master";
            this.chkMaster.UseVisualStyleBackColor = true;
            // 
            // chkMerge
            // 
            this.chkMerge.AutoSize = true;
            this.chkMerge.Location = new System.Drawing.Point(16, 34);
            this.chkMerge.Name = "chkMerge";
            this.chkMerge.Size = new System.Drawing.Size(75, 17);
            this.chkMerge.TabIndex = 1;
            this.chkMerge.Text = "Merge File";
            this.chkMerge.UseVisualStyleBackColor = true;
            // 
            // groupOptions
            // 
            this.groupOptions.Controls.Add(this.chkUSDateFormat);
            this.groupOptions.Controls.Add(this.radAttendanceSummaryReport);
            this.groupOptions.Controls.Add(this.radAttendanceSummaryCode);
            this.groupOptions.Controls.Add(this.lblAttendanceSummary);
            this.groupOptions.Location = new System.Drawing.Point(3, 3);
            this.groupOptions.Name = "groupOptions";
            this.groupOptions.Size = new System.Drawing.Size(475, 117);
            this.groupOptions.TabIndex = 5;
            this.groupOptions.TabStop = false;
            this.groupOptions.Text = "Extraction Options";
            // 
            // chkUSDateFormat
            // 
            this.chkUSDateFormat.AutoSize = true;
            this.chkUSDateFormat.Location = new System.Drawing.Point(20, 78);
            this.chkUSDateFormat.Name = "chkUSDateFormat";
            this.chkUSDateFormat.Size = new System.Drawing.Size(102, 17);
            this.chkUSDateFormat.TabIndex = 6;
            this.chkUSDateFormat.Text = "US Date Format";
            this.chkUSDateFormat.UseVisualStyleBackColor = true;
            // 
            // radAttendanceSummaryReport
            // 
            this.radAttendanceSummaryReport.AutoSize = true;
            this.radAttendanceSummaryReport.Location = new System.Drawing.Point(357, 42);
            this.radAttendanceSummaryReport.Name = "radAttendanceSummaryReport";
            this.radAttendanceSummaryReport.Size = new System.Drawing.Size(57, 17);
            this.radAttendanceSummaryReport.TabIndex = 4;
            this.radAttendanceSummaryReport.TabStop = true;
            this.radAttendanceSummaryReport.Text = "Report";
            this.radAttendanceSummaryReport.UseVisualStyleBackColor = true;
            this.radAttendanceSummaryReport.CheckedChanged += new System.EventHandler(this.radAttendanceSummaryReport_CheckedChanged);
            // 
            // radAttendanceSummaryCode
            // 
            this.radAttendanceSummaryCode.AutoSize = true;
            this.radAttendanceSummaryCode.Location = new System.Drawing.Point(228, 42);
            this.radAttendanceSummaryCode.Name = "radAttendanceSummaryCode";
            this.radAttendanceSummaryCode.Size = new System.Drawing.Size(50, 17);
            this.radAttendanceSummaryCode.TabIndex = 3;
            this.radAttendanceSummaryCode.TabStop = true;
            this.radAttendanceSummaryCode.Text = "Code";
            this.radAttendanceSummaryCode.UseVisualStyleBackColor = true;
            this.radAttendanceSummaryCode.CheckedChanged += new System.EventHandler(this.radAttendanceSummaryCode_CheckedChanged);
            // 
            // lblAttendanceSummary
            // 
            this.lblAttendanceSummary.AutoSize = true;
            this.lblAttendanceSummary.Location = new System.Drawing.Point(16, 42);
            this.lblAttendanceSummary.Name = "lblAttendanceSummary";
            this.lblAttendanceSummary.Size = new System.Drawing.Size(108, 13);
            this.lblAttendanceSummary.TabIndex = 0;
            this.lblAttendanceSummary.Text = "Attendance Summary";
            // 
            // pnlSchedules
            // 
            this.pnlSchedules.Controls.Add(this.groupSchedules);
            this.pnlSchedules.Location = new System.Drawing.Point(210, 10);
            this.pnlSchedules.Name = "pnlSchedules";
            this.pnlSchedules.Size = new System.Drawing.Size(500, 400);
            this.pnlSchedules.TabIndex = 16;
            this.pnlSchedules.Visible = false;
            // 
            // groupSchedules
            // 
            this.groupSchedules.Location = new System.Drawing.Point(0, 0);
            this.groupSchedules.Name = "groupSchedules";
            this.groupSchedules.Size = new System.Drawing.Size(475, 342);
            this.groupSchedules.TabIndex = 4;
            this.groupSchedules.TabStop = false;
            this.groupSchedules.Text = "Schedules";
            // 
            // frmSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(739, 482);
            this.Controls.Add(this.pnlAdmin);
            this.Controls.Add(this.pnlSettings);
            this.Controls.Add(this.pnlSchedules);
            this.Controls.Add(this.pnlBasic);
            this.Controls.Add(this.pnlPrevious);
            this.Controls.Add(this.trvMain);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Settings";
            this.pnlPrevious.ResumeLayout(false);
            this.groupLastRun.ResumeLayout(false);
            this.groupLastRun.PerformLayout();
            this.pnlBasic.ResumeLayout(false);
            this.groupFrogServer.ResumeLayout(false);
            this.groupFrogServer.PerformLayout();
            this.groupExtractor.ResumeLayout(false);
            this.groupExtractor.PerformLayout();
            this.groupSims.ResumeLayout(false);
            this.groupSims.PerformLayout();
            this.pnlSettings.ResumeLayout(false);
            this.groupSettings.ResumeLayout(false);
            this.groupSettings.PerformLayout();
            this.pnlAdmin.ResumeLayout(false);
            this.gpDocuments.ResumeLayout(false);
            this.gpDocuments.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupOptions.ResumeLayout(false);
            this.groupOptions.PerformLayout();
            this.pnlSchedules.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
