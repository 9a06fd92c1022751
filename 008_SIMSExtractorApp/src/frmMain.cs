/*
 * Builds the settings window from MISExtractor.Global: one SIMSGroupInstallation row per
 * extraction group, each tied to its config XML name and starting tick, stacked in a scrolling
 * panel and linked to the rows that depend on it. Any row change, or the parents form being shown
 * or hidden, enables Save. Run Test logs into SIMS once and then tests each ticked row in list
 * order, collecting messages in the app Global's TestReport. Save rewrites the Retrieve text of
 * each group's Data element in the config file and then calls WriteConfig.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using MISExtractor.Groups;
using SIMSExtractorLibrary.Groups;

namespace SIMSExtractorApp
{
    /// <summary>
    /// The main window: one row per extraction group of the config, the test of the ticked rows,
    /// and the way into the other forms. The config must have been read before it is made.
    /// </summary>
    public class frmMain : Form
    {
        /// <summary>
        /// Rows in creation order. This order fixes each row's place in the panel and the order in
        /// which Run Test and Save go through them.
        /// </summary>
        private List<SIMSGroupInstallation> groups = new List<SIMSGroupInstallation>();
        private Panel pnlGroups;
        private SIMSTestFeedback feedback;
        private Button btnTest;
        private Button btnSettings;
        private Button btnOAuth;
        private Button btnDocuments;
        private Button btnSave;

        public frmMain()
        {
            InitializeComponent();

            MISExtractor.Global g = MISExtractor.Global.Get();
            // In the order the extractor runs them, so a row's test finds the lists that the rows
            // before it filled (pupils before parents, classes before members, ...). Required rows
            // are the groups the extractor runs whatever the config says.
            AddGroup(new SIMSInfo(), g.XMLInfo, true, true);
            AddGroup(new SIMSVersion(), g.XMLVersion, true, true);
            // Named gives this instance its own caption, because the same class also backs the
            // standard Pupils row below, built with other constructor arguments.
            AddGroup(Named(new SIMSPupils(true), "Guest Pupils"), g.XMLGuestPupils, g.RetrieveGuestPupils, false);
            SIMSGroupInstallation preAdminPupils = AddGroup(Named(new SIMSPupils(false, true), "Pre-Admission Pupils"), g.XMLPreAdminPupils, g.RetrievePreAdminPupils, false);
            AddGroup(new SIMSPupils(), g.XMLPupils, true, true);
            AddGroup(new SIMSReg(), g.XMLReg, g.RetrieveReg, false);
            AddGroup(new SIMSTeachers(), g.XMLTeachers, true, true);
            AddGroup(new SIMSStaff(), g.XMLStaff, g.RetrieveStaff, false);
            AddGroup(new SIMSClasses(), g.XMLClasses, true, true);
            AddGroup(new SIMSMembers(), g.XMLMembers, true, true);
            AddGroup(new SIMSAttendanceSummary(), g.XMLAttendanceSummary, g.RetrieveAttendanceSummary, false);
            AddGroup(new SIMSLessonCodes(), g.XMLLessonCodes, g.RetrieveLessonCodes, false);
            AddGroup(new SIMSAttendanceLessons(), g.XMLAttendanceLessons, g.RetrieveAttendanceLessons, false);
            AddGroup(new SIMSAttendanceReg(), g.XMLAttendanceReg, g.RetrieveAttendanceReg, false);
            AddGroup(new SIMSNegativeBehaviour(), g.XMLNegativeBehaviour, g.RetrieveNegativeBehaviour, false);
            AddGroup(new SIMSPositiveBehaviour(), g.XMLPositiveBehaviour, g.RetrievePositiveBehaviour, false);
            AddGroup(new SIMSClassPeriod(), g.XMLClassPeriod, g.RetrieveClassPeriod, false);
            SIMSGroupInstallation dayEvents = AddGroup(new SIMSDayEvents(), g.XMLDayEvents, g.RetrieveDayEvents, false);
            AddGroup(new SIMSDiary(), g.XMLDiary, g.RetrieveDiary, false);
            AddGroup(new SIMSGrades(), g.XMLGrades, g.RetrieveGrades, false);
            AddGroup(new SIMSGradesetHistory(), g.XMLGradesetHistory, g.RetrieveGradesetHistory, false);
            AddGroup(new SIMSGradesets(), g.XMLGradesets, g.RetrieveGradesets, false);
            // The parents row is built by hand so it can take frmParents. Showing or hiding that
            // form counts as a change, through the same group_Changed handler the rows use.
            frmParents parentsForm = new frmParents();
            parentsForm.VisibleChanged += new EventHandler(group_Changed);
            SIMSGroupInstallation parents = AddGroup(new SIMSGroupInstallation(new SIMSParents(false), g.XMLParents, false, parentsForm), g.RetrieveParents);
            SIMSGroupInstallation preAdminParents = AddGroup(Named(new SIMSParents(true), "Pre-Admission Parents"), g.XMLPreAdminParents, g.RetrievePreAdminParents, false);
            SIMSGroupInstallation periodEvents = AddGroup(new SIMSPeriodEvents(), g.XMLPeriodEvents, g.RetrievePeriodEvents, false);
            SIMSGroupInstallation periodInstances = AddGroup(new SIMSPeriodInstances(), g.XMLPeriodInstances, g.RetrievePeriodInstances, false);
            AddGroup(new SIMSRooms(), g.XMLRooms, g.RetrieveRooms, false);
            AddGroup(new SIMSSenNeeds(), g.XMLSenNeeds, g.RetrieveSenNeeds, false);
            AddGroup(new SIMSSubjects(), g.XMLSubjects, g.RetrieveSubjects, false);
            SIMSGroupInstallation addresses = AddGroup(new SIMSAddresses(), g.XMLAddresses, g.RetrieveAddresses, false);
            AddGroup(new SIMSTimetableModels(), g.XMLTimetableModels, g.RetrieveTimetableModels, false);
            AddGroup(new SIMSTemplates(), g.XMLTemplates, g.RetrieveTemplates, false);
            SIMSGroupInstallation aspects = AddGroup(new SIMSAspect(), g.XMLAspects, g.RetrieveAspects, false);
            SIMSGroupInstallation results = AddGroup(new SIMSResults(), g.XMLResults, g.RetrieveResults, false);
            AddGroup(new SIMSResultSets(), g.XMLResultsets, g.RetrieveResultsets, false);
            AddGroup(new SIMSMarksheets(), g.XMLMarksheets, g.RetrieveMarksheets, false);

            // A dependant only has data when the group it follows was extracted: addresses come
            // from the parents, pre-admission parents are matched to pre-admission pupils, period
            // events to timetable days and period instances to period events, results to aspects.
            parents.AddDependent(addresses);
            preAdminPupils.AddDependent(preAdminParents);
            dayEvents.AddDependent(periodEvents);
            dayEvents.AddDependent(periodInstances);
            periodEvents.AddDependent(periodInstances);
            aspects.AddDependent(results);

            // Set last, so the window always opens with Save disabled.
            btnSave.Enabled = false;
        }

        private static Group Named(Group group, string name)
        {
            group.GroupName = name;
            return group;
        }

        /// <summary>
        /// Wraps a group in a new row with its config name. retrieve and isRequired become the
        /// row's starting tick and its required flag.
        /// </summary>
        private SIMSGroupInstallation AddGroup(Group group, string xmlName, bool retrieve, bool isRequired)
        {
            return AddGroup(new SIMSGroupInstallation(group, xmlName, isRequired), retrieve);
        }

        private SIMSGroupInstallation AddGroup(SIMSGroupInstallation group, bool retrieve)
        {
            group.RetrieveGroup = retrieve;
            // Computed before the row joins the list, so rows sit 20 px apart starting at y 0. The
            // 36 rows built here end at y 700, past the 500 px panel, which therefore scrolls.
            group.Location = new Point(0, groups.Count * 20);
            // Subscribed after RetrieveGroup is set, so setting the starting tick cannot reach
            // group_Changed.
            group.Changed += new SIMSGroupChanged(group_Changed);
            pnlGroups.Controls.Add(group);
            groups.Add(group);
            return group;
        }

        /// <summary>
        /// Shared by every row's Changed event and the parents form's VisibleChanged event. It
        /// keeps no state, so undoing a change still leaves Save enabled until the next save.
        /// </summary>
        private void group_Changed(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Logs into SIMS and tests each ticked row in turn. A row that passed is not run again
        /// (SIMSGroupInstallation.RunTest), so a second test re-runs only the rows that failed.
        /// </summary>
        private void btnTest_Click(object sender, EventArgs e)
        {
            // Disabled for the run because the DoEvents call in the loop lets clicks through, and
            // a second click would start a nested test.
            btnTest.Enabled = false;
            // The unqualified Global here is neither MISExtractor.Global nor
            // SIMSExtractorLibrary.Global. Clearing its TestReport first means frmReport lists
            // only this run's messages.
            Global.Get().TestReport.Clear();
            feedback.Visible = true;
            feedback.TestStart();
            feedback.Feedback = "Logging into SIMS";
            // Repaints now, because the login below blocks the UI thread and the message would not
            // show until it returns.
            feedback.Refresh();

            // A failed login records the login error and skips every row, so no group is tested
            // and the panel reports a failure.
            bool success = SIMSExtractorLibrary.Global.Get().Login();
            if (!success)
            {
                Global.Get().TestReport.Add("SIMS Login Failed: " + LanvaRa.Login.Get().ErrorMessage);
            }
            else
            {
                foreach (SIMSGroupInstallation group in groups)
                {
                    // The short-circuit skips unticked rows. A failing row only clears success, so
                    // the remaining ticked rows are still tested; feedback is passed by reference
                    // to each row's test.
                    if (group.RetrieveGroup && !group.RunTest(ref feedback))
                    {
                        success = false;
                    }
                    // Lets the window repaint between rows of this otherwise blocking loop.
                    Application.DoEvents();
                }
            }

            if (success)
                feedback.TestSuccess();
            else
                feedback.TestFail();
            btnTest.Enabled = true;
        }

        private void btnSettings_Click(object sender, EventArgs e)
        {
            new frmSettings().ShowDialog(this);
            // Save is enabled whenever the dialog closes, even after a cancel, since the dialog's
            // result is not checked.
            btnSave.Enabled = true;
        }

        private void btnOAuth_Click(object sender, EventArgs e)
        {
            new frmOAuth().ShowDialog(this);
        }

        private void btnDocuments_Click(object sender, EventArgs e)
        {
            // Modeless, unlike the other two forms, so the main window stays usable while it is
            // open. Each click opens another instance.
            new frmDocuments().Show();
        }

        /// <summary>
        /// Writes the rows' and the parent options' choices into the config's Data groups, then
        /// the settings through WriteConfig, which keeps a copy in TmpData.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            MISExtractor.Global g = MISExtractor.Global.Get();
            XmlDocument config = new XmlDocument();
            // The config is reloaded from disk on every save, so only the Retrieve texts below
            // change and the rest of the file is written back as read.
            config.Load(g.ConfigName);
            foreach (SIMSGroupInstallation group in groups)
            {
                SetRetrieve(config, group.XMLName, group.RetrieveGroup);
            }
            SetRetrieve(config, g.XMLParentsHomeEmail, g.RetrieveParentsHomeEmail);
            SetRetrieve(config, g.XMLParentsWorkEmail, g.RetrieveParentsWorkEmail);
            SetRetrieve(config, g.XMLParentsHomeTel, g.RetrieveParentsHomeTel);
            SetRetrieve(config, g.XMLParentsMainTel, g.RetrieveParentsMainTel);
            SetRetrieve(config, g.XMLParentsMobile, g.RetrieveParentsMobile);
            // Saved before WriteConfig runs, so the Retrieve changes are already on disk when the
            // settings are written.
            config.Save(g.ConfigName);

            g.WriteConfig();
            btnSave.Enabled = false;
        }

        /// <summary>
        /// Updates every Data element whose Group attribute matches group exactly (case-sensitive)
        /// and that has a Retrieve child. Duplicates are all changed, and a name with no match
        /// changes nothing and adds no element. True or False from ToString is lowered to true or
        /// false.
        /// </summary>
        private static void SetRetrieve(XmlDocument config, string group, bool retrieve)
        {
            foreach (XmlNode data in config.GetElementsByTagName("Data"))
            {
                if (data.Attributes["Group"] != null && data.Attributes["Group"].Value == group && data["Retrieve"] != null)
                {
                    data["Retrieve"].InnerText = retrieve.ToString().ToLower();
                }
            }
        }

        private void InitializeComponent()
        {
            this.pnlGroups = new System.Windows.Forms.Panel();
            this.feedback = new SIMSExtractorApp.SIMSTestFeedback();
            this.btnTest = new System.Windows.Forms.Button();
            this.btnSettings = new System.Windows.Forms.Button();
            this.btnOAuth = new System.Windows.Forms.Button();
            this.btnDocuments = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pnlGroups
            // 
            this.pnlGroups.AutoScroll = true;
            this.pnlGroups.Location = new System.Drawing.Point(12, 12);
            this.pnlGroups.Name = "pnlGroups";
            this.pnlGroups.Size = new System.Drawing.Size(420, 500);
            this.pnlGroups.TabIndex = 0;
            // 
            // feedback
            // 
            this.feedback.Location = new System.Drawing.Point(445, 12);
            this.feedback.Name = "feedback";
            this.feedback.Size = new System.Drawing.Size(385, 158);
            this.feedback.TabIndex = 1;
            this.feedback.Visible = false;
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(470, 185);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(160, 23);
            this.btnTest.TabIndex = 2;
            this.btnTest.Text = "Run Test";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // btnSettings
            // 
            this.btnSettings.Location = new System.Drawing.Point(470, 225);
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new System.Drawing.Size(160, 23);
            this.btnSettings.TabIndex = 3;
            this.btnSettings.Text = "Settings";
            this.btnSettings.UseVisualStyleBackColor = true;
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // btnOAuth
            // 
            this.btnOAuth.Location = new System.Drawing.Point(470, 255);
            this.btnOAuth.Name = "btnOAuth";
            this.btnOAuth.Size = new System.Drawing.Size(160, 23);
            this.btnOAuth.TabIndex = 4;
            this.btnOAuth.Text = "Frog Authorisation";
            this.btnOAuth.UseVisualStyleBackColor = true;
            this.btnOAuth.Click += new System.EventHandler(this.btnOAuth_Click);
            // 
            // btnDocuments
            // 
            this.btnDocuments.Location = new System.Drawing.Point(470, 285);
            this.btnDocuments.Name = "btnDocuments";
            this.btnDocuments.Size = new System.Drawing.Size(160, 23);
            this.btnDocuments.TabIndex = 5;
            this.btnDocuments.Text = "Import Documents";
            this.btnDocuments.UseVisualStyleBackColor = true;
            this.btnDocuments.Click += new System.EventHandler(this.btnDocuments_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(470, 489);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(160, 23);
            this.btnSave.TabIndex = 6;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(845, 525);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnDocuments);
            this.Controls.Add(this.btnOAuth);
            this.Controls.Add(this.btnSettings);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.feedback);
            this.Controls.Add(this.pnlGroups);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SIMS Extractor";
            this.ResumeLayout(false);
        }
    }
}
