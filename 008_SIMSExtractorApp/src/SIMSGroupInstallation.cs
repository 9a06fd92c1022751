/*
 * Shows one group as a clickable row with a retrieve checkbox, a status label and an optional
 * button that opens a side form. Clicking the row or its labels toggles the checkbox, passes the
 * new state to registered dependent rows according to one shared Dependence mode, and raises
 * Changed. RunTest runs the wrapped group's test, writing progress to the status label, a shared
 * feedback control and the global test report. A passing result is remembered, so later calls skip
 * the test until Reset clears it. AbortTest marks a running test so that its failure is logged as
 * aborted rather than failed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace SIMSExtractorApp
{
    public delegate void SIMSGroupChanged(object sender, EventArgs e);

    /// <summary>
    /// How a check change spreads to dependents: Both copies the state either way, OnCheck passes
    /// on only a check, and OnUncheck passes on only an uncheck. Both is the default because it is
    /// the first member.
    /// </summary>
    public enum Dependence { Both, OnUncheck, OnCheck }

    public partial class SIMSGroupInstallation : UserControl
    {
        /// <summary>
        /// One mode covers all dependents; each call to the two-argument AddDependent overwrites
        /// it, so the last value given applies to every dependent row.
        /// </summary>
        private Dependence dependence;
        public event SIMSGroupChanged Changed;
        private string extra = string.Empty;
        private int rowsCount;
        /// <summary>
        /// Set by AbortTest and read in RunTest's catch block to tell an abort from a real failure;
        /// cleared at the start of each run.
        /// </summary>
        private bool isTestAborted;
        /// <summary>
        /// Once true, RunTest skips the test and reports success until Reset clears it.
        /// </summary>
        private bool isTestSuccess;
        /// <summary>
        /// A required row keeps its box checked: the checkbox is disabled, RetrieveGroup ignores
        /// writes, and clicks on the row only show a message.
        /// </summary>
        private bool isRequired;
        private string xmlName = string.Empty;
        private List<SIMSGroupInstallation> dependentGroups =
            new List<SIMSGroupInstallation>();
        private MISExtractor.Groups.Group misGroup;
        private Exception testException;
        private Form extraForm;

        public int RowsCount
        {
            get { return rowsCount; }
        }

        public bool RetrieveGroup
        {
            get
            {
                return chkRetrieve.Checked; 
            }
            // Writes are ignored on a required row, so a required dependent stays checked whatever
            // its parent does. Setting Checked here does not raise the checkbox's Click, so the
            // change does not spread on to this row's own dependents.
            set
            {
                if (!isRequired)
                {
                    chkRetrieve.Checked = value; 
                }
            }
        }

        public string XMLName
        {
            get { return xmlName; }
            set { xmlName = value; }
        }

        public MISExtractor.Groups.Group MISGroup
        {
            get { return misGroup; }
        }

        public String Extra
        {
            get { return extra; }
            set { extra = value; }
        }

        public String GroupName
        {
            get { return lblGroupName.Text; }
            set { lblGroupName.Text = value; }
        }

        public SIMSGroupInstallation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This row wraps no group, and RunTest reads the wrapped group, so testing needs a row
        /// built by a constructor that takes one.
        /// </summary>
        public SIMSGroupInstallation(string name)
        {
            InitializeComponent();
            this.lblGroupName.Text = name;
            this.chkRetrieve.Checked = true;
            this.lblStatus.Text = string.Empty;
        }

        public SIMSGroupInstallation(MISExtractor.Groups.Group misGroup, string xmlName)
        {
            InitializeComponent();
            this.misGroup = misGroup;
            this.lblGroupName.Text = this.misGroup.GroupName;
            chkRetrieve.Checked = true;
            this.lblStatus.Text = string.Empty;
            this.xmlName = xmlName;
        }

        public SIMSGroupInstallation(MISExtractor.Groups.Group misGroup, string xmlName, bool isRequired)
        {
            InitializeComponent();
            this.isRequired = isRequired;
            this.misGroup = misGroup;
            lblGroupName.Text = this.misGroup.GroupName;
            chkRetrieve.Checked = true;
            lblStatus.Text = string.Empty;
            if (this.isRequired)
                chkRetrieve.Enabled = false;
            else
                chkRetrieve.Enabled = true;
            this.xmlName = xmlName;
        }

        /// <summary>
        /// Only this constructor shows the extra button and hooks its border painting, so
        /// btnExtra_Click can be reached only when extraForm is set.
        /// </summary>
        public SIMSGroupInstallation(MISExtractor.Groups.Group misGroup, string xmlName,
            bool isRequired, Form extraForm)
        {
            InitializeComponent();
            this.isRequired = isRequired;
            this.misGroup = misGroup;
            lblGroupName.Text = this.misGroup.GroupName;
            chkRetrieve.Checked = true;
            lblStatus.Text = string.Empty;
            if (this.isRequired)
                chkRetrieve.Enabled = false;
            else
                chkRetrieve.Enabled = true;
            this.xmlName = xmlName;

            this.extraForm = extraForm;
            btnExtra.Paint += new PaintEventHandler(btnExtra_Paint);
            btnExtra.Visible = true;
        }

        /// <summary>
        /// Draws a 2-pixel white border over the 20 by 15 area that the designer gives the button.
        /// </summary>
        protected void btnExtra_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Pen p = new Pen(Color.White, 2);
            Point loc = new Point(0, 0);
            Size s = new Size(20, 15);
            Rectangle r = new Rectangle(loc, s);
            g.DrawRectangle(p, r);
            p.Dispose();
        }

        public void AddDependent(SIMSGroupInstallation simsGroupInstallation)
        {
            dependentGroups.Add(simsGroupInstallation);
        }

        public void AddDependent(SIMSGroupInstallation simsGroupInstallation, Dependence dependence)
        {
            this.dependence = dependence;
            dependentGroups.Add(simsGroupInstallation);
        }

        /// <summary>
        /// Returns true when the group's test passes now or passed earlier, and false on any
        /// exception. The feedback control is given this group's name and extra text before the
        /// test runs, and every call ends its report entry with a blank line.
        /// </summary>
        public bool RunTest(ref SIMSTestFeedback feedback)
        {
            if (!isTestSuccess)
            {
                this.isTestAborted = false;
                this.testException = null;

                feedback.Feedback = misGroup.GroupName;
                feedback.Extra = extra;
                lblStatus.Text = "Running Test";
                Global.Get().TestReport.Add("Running Test for " + this.GroupName);
                try
                {
                    // The group's test returns a row count, which is kept for RowsCount and shown;
                    // for example, 42 gives "Success: 42 rows."
                    rowsCount = misGroup.RunTest();
                    lblStatus.Text = "Success: " + rowsCount + " rows.";
                    Global.Get().TestReport.Add("Success: " + rowsCount + " rows.");
                    isTestSuccess = true;
                }
                catch (Exception e)
                {
                    // If AbortTest ran before the exception arrived, the run is logged only as
                    // aborted, testException stays null, and the status text set by AbortTest
                    // remains.
                    if (!isTestAborted)
                    {
                        this.testException = e;
                        lblStatus.Text = "Failed";

                        Global.Get().TestReport.Add("Failed");
                        Global.Get().TestReport.Add(e.Message);
                        Global.Get().TestReport.Add(e.StackTrace);
                        // Logs up to three levels of inner exception messages. Each level sits in
                        // its own try, so a missing inner exception quietly ends the chain instead
                        // of escaping the catch block.
                        try
                        {
                            Global.Get().TestReport.Add(e.InnerException.Message);
                            try
                            {
                                Global.Get().TestReport.Add(e.InnerException.InnerException.Message);
                                try
                                {
                                    Global.Get().TestReport.Add(e.InnerException.InnerException.InnerException.Message);
                                }
                                catch { }
                            }
                            catch { }
                        }
                        catch { }
                        isTestSuccess = false;
                    }
                    else
                    {
                        Global.Get().TestReport.Add("Test Aborted");
                    }
                    Global.Get().TestReport.Add("");
                    return false;
                }
            }
            Global.Get().TestReport.Add("");
            return true;
        }

        /// <summary>
        /// Takes effect only while a test is under way, because RunTest clears the flag when it
        /// starts.
        /// </summary>
        public void AbortTest()
        {
            isTestAborted = true;
            lblStatus.Text = "Test Aborted";
        }

        /// <summary>
        /// Hover highlight: a green background with black status text, undone by Out. Each child
        /// control forwards its enter and leave events, because the row gets MouseLeave when the
        /// pointer moves onto a child.
        /// </summary>
        private void Over()
        {
            this.BackgroundImage = Properties.Resources.Group_Overlay_Green;
            lblStatus.ForeColor = Color.Black;
        }

        private void Out()
        {
            this.BackgroundImage = Properties.Resources.Group_Overlay;
            lblStatus.ForeColor = Color.White;
        }

        /// <summary>
        /// Toggles the checkbox for clicks on the row and its labels, which do not toggle it
        /// themselves. On a required row it only shows a message. Changed is raised in both cases.
        /// </summary>
        private void ClickRetrieve()
        {
            if (!isRequired)
            {
                if (!chkRetrieve.Checked)
                {
                    chkRetrieve.Checked = true;
                    this.Refresh();
                }
                else
                {
                    chkRetrieve.Checked = false;
                }

                // Example with OnUncheck: unchecking clears every non-required dependent, while
                // checking leaves them as they were.
                foreach (SIMSGroupInstallation g in dependentGroups)
                {
                    if (dependence == Dependence.Both)
                        g.RetrieveGroup = chkRetrieve.Checked;
                    else if (dependence == Dependence.OnCheck && chkRetrieve.Checked)
                        g.RetrieveGroup = true;
                    else if (dependence == Dependence.OnUncheck && !chkRetrieve.Checked)
                        g.RetrieveGroup = false;
                }
            }
            else
            {
                MessageBox.Show(misGroup.GroupName + " must be retrieved " +
                    "by the SIMS Extractor.");
            }

            Changed(this, EventArgs.Empty);
        }

        private void SIMSGroupInstallation_MouseEnter(object sender, EventArgs e)
        {
            Over();
        }

        private void lblGroupName_MouseEnter(object sender, EventArgs e)
        {
            Over();
        }

        private void chkRetrieve_MouseEnter(object sender, EventArgs e)
        {
            Over();
        }

        private void lblStatus_MouseEnter(object sender, EventArgs e)
        {
            Over();
        }

        private void SIMSGroupInstallation_MouseLeave(object sender, EventArgs e)
        {
            Out();
        }

        private void lblGroupName_MouseLeave(object sender, EventArgs e)
        {
            Out();
        }

        private void chkRetrieve_MouseLeave(object sender, EventArgs e)
        {
            Out();
        }

        private void lblStatus_MouseLeave(object sender, EventArgs e)
        {
            Out();
        }

        private void SIMSGroupInstallation_Click(object sender, EventArgs e)
        {
            ClickRetrieve();
        }

        private void lblStatus_Click(object sender, EventArgs e)
        {
            ClickRetrieve();
        }

        private void lblGroupName_Click(object sender, EventArgs e)
        {
            ClickRetrieve();
        }

        /// <summary>
        /// The checkbox has already toggled itself when Click fires, so only the propagation and
        /// Changed are needed here. A required row's checkbox is disabled and does not raise Click.
        /// </summary>
        private void chkRetrieve_Click(object sender, EventArgs e)
        {
            if (!isRequired)
            {
                foreach (SIMSGroupInstallation g in dependentGroups)
                {
                    if (dependence == Dependence.Both)
                        g.RetrieveGroup = chkRetrieve.Checked;
                    else if (dependence == Dependence.OnCheck && chkRetrieve.Checked)
                        g.RetrieveGroup = true;
                    else if (dependence == Dependence.OnUncheck && !chkRetrieve.Checked)
                        g.RetrieveGroup = false;
                }
            }

            Changed(this, EventArgs.Empty);
        }

        private void btnExtra_Click(object sender, EventArgs e)
        {
            extraForm.Show();
        }

        /// <summary>
        /// Clears the status and test flags so that the next RunTest runs the test again; RowsCount
        /// keeps its last value.
        /// </summary>
        public void Reset()
        {
            lblStatus.Text = "";

            isTestAborted = false;
            isTestSuccess = false;
            this.testException = null;
        }
    }
}
