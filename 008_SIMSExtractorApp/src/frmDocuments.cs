/*
 * Checks the server licence and OAuth keys when the form is shown, then logs in and loads year
 * groups and document types on a background thread before enabling the input panel. The worker
 * thread reaches the controls only through helpers that re-call themselves on the UI thread with
 * Invoke when InvokeRequired is true. The import button turns the chosen document types, year and
 * cache flag into command-line arguments and starts documents.exe without waiting for it. Closing
 * the form aborts the login thread if it is still running.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using LanvaRa.Groups;
using LanvaRa.Documents;
using System.Diagnostics;
using Type = LanvaRa.Documents.Type;

namespace SIMSExtractorApp
{
    public partial class frmDocuments : Form
    {
        /// <summary>
        /// Created only when authorisation succeeds in the Shown handler; the closing handler reads
        /// it.
        /// </summary>
        Thread runLoginThread;

        /// <summary>
        /// One delegate per cross-thread helper, so Invoke can re-run the same method with the same
        /// arguments on the UI thread.
        /// </summary>
        delegate void SetFeedbackTextCallback(string text);
        delegate void BindYearGroupsCallback(List<Year> yearGroups);
        delegate void BindDocumentTypesCallback(List<Type> documentTypes);
        delegate void EnablePanelCallback();

        public frmDocuments()
        {
            InitializeComponent();
        }

        private void frmDocuments_Shown(object sender, EventArgs e)
        {
            // Stops before any OAuth or thread work unless the server passes the parental
            // engagement check.
            if (!WelsaNo.FrogServer.Get().ValidateParentalEngagement(MISExtractor.Global.Get().FrogServer))
            {
                MessageBox.Show("PEP License Required");
                this.Close();
                return;
            }

            // IsAuth becomes true only on the branch that builds an access token; otherwise Auth
            // holds the reason shown to the user.
            bool IsAuth = false;
            string Auth = String.Empty;
            try
            {
                FDP.OAuth.Consumer SimsConsumer = new FDP.OAuth.Consumer("YOUR_CONSUMER_KEY", "YOUR_CONSUMER_SECRET");
                string URI = "";
                if (MISExtractor.Global.Get().UseSSL)
                {
                    URI = "https://" + MISExtractor.Global.Get().FrogServer;
                }
                else
                {
                    URI = "http://" + MISExtractor.Global.Get().FrogServer;
                }
                SimsConsumer.ObtainUnauthorizedRequestToken(URI + "/api/1/oauth1.php/request-token", URI + "/");
                // The access token is built only when both keys are present.
                if (!String.IsNullOrEmpty(MISExtractor.Global.Get().OAuthPrivateKey) && !String.IsNullOrEmpty(MISExtractor.Global.Get().OAuthPublicKey))
                {
                    FDP.OAuth.AccessToken TokenSims = new FDP.OAuth.AccessToken(MISExtractor.Global.Get().OAuthPublicKey, MISExtractor.Global.Get().OAuthPrivateKey);
                    FDP.Server s = new FDP.Server(MISExtractor.Global.Get().FrogServer, SimsConsumer, TokenSims);
                    IsAuth = true;
                }
                else
                {
                    Auth = "Token Required";
                }
            }
            catch (Exception)
            {
                // Any exception from building the consumer or requesting the token is reported
                // with the reason "Consumer".
                Auth = "Consumer";
            }
            
            if(IsAuth)
            {
                // Login and list loading run off the UI thread so the form stays responsive while
                // they run.
                runLoginThread = new Thread(new ThreadStart(this.RunLogin));
                runLoginThread.Start();
            }
            else
            {
                MessageBox.Show("Sims Extractor is not Authorised: " + Auth);
                this.Close();
            }
        }

        private void SetFeedbackText(string text)
        {
            // Invoke is synchronous, so the worker waits here until the label has been updated.
            if (this.lblFeedback.InvokeRequired)
            {
                SetFeedbackTextCallback d = new SetFeedbackTextCallback(SetFeedbackText);
                this.Invoke(d, new object[] { text });
            }
            else
            {
                this.lblFeedback.Text = text;
            }
        }

        private void BindYearGroups(List<Year> yearGroups)
        {
            if (this.cbYearGroups.InvokeRequired)
            {
                BindYearGroupsCallback d = new BindYearGroupsCallback(BindYearGroups);
                this.Invoke(d, new object[] { yearGroups });
            }
            else
            {
                // Adds an "All" entry with Code "0"; btnImport_Click treats "0" as all years.
                Year y = new Year();
                y.Id = 0;
                y.Code = "0";
                y.Name = "All";
                yearGroups.Add(y);
                // Sorts codes as strings, so "0", "7", "10" end up in the order "0", "10", "7".
                yearGroups.Sort(new Comparison<Year>(delegate(Year a, Year b)
                {
                    return a.Code.CompareTo(b.Code);
                }));
                BindingSource bSource = new BindingSource();
                bSource.DataSource = yearGroups;
                // With ValueMember set to Code, SelectedValue is the year's code string, which
                // btnImport_Click casts to string.
                this.cbYearGroups.DataSource = bSource;
                this.cbYearGroups.DisplayMember = "Name";
                this.cbYearGroups.ValueMember = "Code";
            }
        }

        private void BindDocumentTypes(List<Type> documentTypes)
        {
            if (this.lstDocumentTypes.InvokeRequired)
            {
                BindDocumentTypesCallback d = new BindDocumentTypesCallback(BindDocumentTypes);
                this.Invoke(d, new object[] { documentTypes });
            }
            else
            {
                // The list is sorted in place by Name and bound directly, without a BindingSource.
                documentTypes.Sort(new Comparison<Type>(delegate(Type x, Type y)
                {
                    return String.Compare(x.Name, y.Name);
                }));
                this.lstDocumentTypes.DataSource = documentTypes;
                this.lstDocumentTypes.DisplayMember = "Name";
            }
        }

        private void EnablePanel()
        {
            if (this.pnlMain.InvokeRequired)
            {
                EnablePanelCallback d = new EnablePanelCallback(EnablePanel);
                this.Invoke(d);
            }
            else
            {
                // The panel starts disabled in the designer, so import is only possible after both
                // lists are bound.
                pnlMain.Enabled = true;
            }
        }

        private void RunLogin()
        {
            SetFeedbackText("Logging Into Sims...");
            // If login fails, the panel stays disabled with the failure message shown, leaving
            // only closing the form.
            if (!SIMSExtractorLibrary.Global.Get().Login())
            {
                SetFeedbackText("Login Failed.");
                return;
            }
            SetFeedbackText("Populating Year Groups...");
            List<Year> yearGroups = LanvaRa.F.Groups().Years().GetAll();
            BindYearGroups(yearGroups);
            SetFeedbackText("Populating Document Types...");
            List<Type> documentTypes = LanvaRa.F.Documents().Types().GetAll();
            BindDocumentTypes(documentTypes);
            SetFeedbackText("");
            EnablePanel();
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            // Keeps the Import button and the other inputs from being used again while the import
            // tool's arguments are being built and the process is started; the last line re-enables
            // them whether or not the start succeeded.
            pnlMain.Enabled = false;
            string doctypes = String.Empty;
            // Ids are joined with trailing semicolons, so types 4 and 9 give "4;9;"; with nothing
            // selected the empty string is still passed.
            foreach (Type dt in lstDocumentTypes.SelectedItems)
            {
                doctypes += dt.Id + ";";
            }
            ProcessStartInfo startInfo;
            try
            {
                startInfo = new ProcessStartInfo();
                // Double quotes are backslash-escaped so each value stays inside its own quoted
                // argument.
                startInfo.Arguments = " -dtypes \"" + doctypes.Replace("\"", "\\\"") + "\"";
                if ((string)cbYearGroups.SelectedValue != "0")
                {
                    startInfo.Arguments += " -year \"" + cbYearGroups.SelectedValue.ToString().Replace("\"", "\\\"") + "\"";
                }
                else
                {
                    startInfo.Arguments += " -year \"All\" ";
                }
                // The checkbox is hidden in the designer, so -ic is only added if code elsewhere
                // shows or checks it.
                if (chkIgnoreCache.Checked)
                {
                    startInfo.Arguments += " -ic";
                }
                startInfo.FileName = "documents.exe";
                Process p = new Process();
                p.StartInfo = startInfo;
                // The form does not wait for the process to exit; the panel is re-enabled as soon
                // as Start returns.
                p.Start();
            }
            catch (Exception e1)
            {
                // Errors from starting the process, such as a missing executable, are shown as a
                // message box, and the panel is still re-enabled.
                MessageBox.Show(e1.Message);
            }
            pnlMain.Enabled = true;
        }

        private void frmDocuments_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Join blocks closing until the aborted thread has ended; SetFeedbackText runs
                // here on the UI thread, so it sets the label directly.
                if (runLoginThread.IsAlive)
                {
                    this.runLoginThread.Abort();
                    this.SetFeedbackText("Aborting...");
                    this.runLoginThread.Join();
                }
            }
            catch
            {
                //Do Nothing
            }
        }
    }
}
