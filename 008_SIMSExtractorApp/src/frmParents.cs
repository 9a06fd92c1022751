/*
 * Lets the user choose which optional parent contact details are retrieved: home and work email,
 * home and work telephone, and mobile. The constructor copies the current flags from the shared
 * object returned by Global.Get() into five checkboxes. OK writes the checkbox states back to that
 * object and hides the form. Cancel hides it without writing anything.
 */
namespace SIMSExtractorApp
{
    #region references
    using System;
    using MISExtractor;
    using System.Windows.Forms;

    #endregion

    public partial class frmParents : Form
    {
        #region constructor

        /// <summary>
        /// Setup form
        /// </summary>
        public frmParents()
        {
            // This must run before the checkbox assignments below, because InitializeComponent is
            // what creates the checkboxes.
            InitializeComponent();

            //check all data if already setup
            this.chkHomeEmail.Checked = global::MISExtractor.Global.Get().RetrieveParentsHomeEmail;
            this.chkWorkEmail.Checked = global::MISExtractor.Global.Get().RetrieveParentsWorkEmail;
            this.chkHomeTel.Checked = global::MISExtractor.Global.Get().RetrieveParentsHomeTel;
            // chkMainTel is labelled "Work Telephone" on screen but is bound to the
            // RetrieveParentsMainTel flag.
            this.chkMainTel.Checked = global::MISExtractor.Global.Get().RetrieveParentsMainTel;
            this.chkMobile.Checked = global::MISExtractor.Global.Get().RetrieveParentsMobile;
        }

        #endregion

        #region methods

        /// <summary>
        /// Save settings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            //store all setting values
            global::MISExtractor.Global.Get().RetrieveParentsHomeEmail = this.chkHomeEmail.Checked;
            global::MISExtractor.Global.Get().RetrieveParentsWorkEmail = this.chkWorkEmail.Checked;
            global::MISExtractor.Global.Get().RetrieveParentsHomeTel = this.chkHomeTel.Checked;
            global::MISExtractor.Global.Get().RetrieveParentsMainTel = this.chkMainTel.Checked;
            // Only these five flags are stored, because the other checkboxes are fixed as checked
            // and disabled.
            global::MISExtractor.Global.Get().RetrieveParentsMobile = this.chkMobile.Checked;

            //close form
            this.Hide();
        }

        /// <summary>
        /// Do nothing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            //just close form
            this.Hide();
        }

        #endregion
    }
}
