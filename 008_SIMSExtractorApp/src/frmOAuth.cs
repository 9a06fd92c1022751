/*
 * Walks the user through OAuth 1 authorisation against a Frog server and keeps the resulting
 * access token in the shared Global config. The constructor builds the server base URL from the
 * UseSSL and FrogServer settings, gets a request token through TestConsumer, and then uses Display
 * to pick one of three panels that sit on top of each other. That request token is shared state:
 * the login button builds the browser authorisation URL from it, and the authorise button trades
 * it and the typed code for an access token. Reset fetches a new request token and clears the
 * saved keys.
 */
using System;
using System.Windows.Forms;
using System.Net;

namespace SIMSExtractorApp
{
    public partial class frmOAuth : Form
    {
        #region Enumerables
        /// <summary>
        /// Each value selects one panel in Display; the three panels share one location and size,
        /// so only one may be visible at a time.
        /// </summary>
        private enum OAuthStatus : int
        {
            InvalidConsumer = 0,
            TokenRequired = 1,
            Valid = 2
        }
        #endregion

        #region Variables
        FDP.OAuth.Consumer consumer;
        private FDP.OAuth.RequestToken request_token;
        private string server = string.Empty;
        #endregion

        #region Constructor
        public frmOAuth()
        {
            InitializeComponent();

            consumer = new FDP.OAuth.Consumer("YOUR_CONSUMER_KEY", "YOUR_CONSUMER_SECRET");
            if (MISExtractor.Global.Get().UseSSL)
            {
                server = "https://" + MISExtractor.Global.Get().FrogServer;
            }
            else
            {
                server = "http://" + MISExtractor.Global.Get().FrogServer;
            }
            try
            {
                // If this throws, the catch shows the invalid-consumer panel with the exception
                // message, so the token buttons are not reachable in that case.
                TestConsumer();

                // Both saved keys being non-empty counts as already authorised; the keys are not
                // checked against the server here.
                if (!string.IsNullOrEmpty(MISExtractor.Global.Get().OAuthPrivateKey) && !string.IsNullOrEmpty(MISExtractor.Global.Get().OAuthPublicKey))
                {
                    FDP.OAuth.AccessToken testToken = new FDP.OAuth.AccessToken(MISExtractor.Global.Get().OAuthPublicKey, MISExtractor.Global.Get().OAuthPrivateKey);
                    FDP.Server s = new FDP.Server(MISExtractor.Global.Get().FrogServer, consumer, testToken);
                    Display(OAuthStatus.Valid);
                }
                else
                {
                    Display(OAuthStatus.TokenRequired);
                }
                
            }
            catch (Exception e)
            {
                lblInvalidConsumerError.Text = e.Message;
                Display(OAuthStatus.InvalidConsumer);
            }
            

            
        }
        #endregion

        #region Functions
        /// <summary>
        /// Hides all three panels before showing one; a status outside the three cases leaves every
        /// panel hidden.
        /// </summary>
        private void Display(OAuthStatus status)
        {
            pnlInvalidConsumer.Visible = false;
            pnlTokenRequired.Visible = false;
            pnlValid.Visible = false;
            switch (status)
            {
                case OAuthStatus.InvalidConsumer:
                    pnlInvalidConsumer.Visible = true;
                    break;

                case OAuthStatus.TokenRequired:
                    pnlTokenRequired.Visible = true;
                    break;

                case OAuthStatus.Valid:
                    pnlValid.Visible = true;
                    break;
            }
        }
        #endregion

        #region Testing
        /// <summary>
        /// Stores the request token that both buttons rely on; any exception from the consumer call
        /// reaches the caller, which the constructor catches.
        /// </summary>
        public void TestConsumer()
        {
            request_token = consumer.ObtainUnauthorizedRequestToken(server + "/api/1/oauth1.php/request-token", server + "/");
        }
        #endregion

        private void btnTokenLogin_Click(object sender, EventArgs e)
        {
            // The URL is built from the current request_token, which comes from the constructor or
            // from a reset; logging in at this URL authorises that token for step 3.
            string url = FDP.OAuth.Consumer.BuildUserAuthorizationURL(server + "/app/login", request_token);
            // Mono (6.8) does not hand a URL on to the desktop's browser (Process.Start throws): on Linux
            // xdg-open opens it.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                System.Diagnostics.Process.Start("xdg-open", "\"" + url + "\"");
            else
                System.Diagnostics.Process.Start(url);
        }


        private void btnAuthoriseExtractor_Click(object sender, EventArgs e)
        {
            try
            {
                // Stops the HTTP stack from sending an "Expect: 100-continue" header on the
                // access-token request.
                System.Net.ServicePointManager.Expect100Continue = false;
                FDP.OAuth.AccessToken finalToken = consumer.RequestAccessToken(txtAuthorisationCode.Text, request_token, server + "/api/1/oauth1.php/access-token", server + "/");

                // The token secret is saved as the private key and the token value as the public
                // key; the constructor reads them back in that order into AccessToken.
                MISExtractor.Global.Get().OAuthPrivateKey = finalToken.TokenSecret;
                MISExtractor.Global.Get().OAuthPublicKey = finalToken.TokenValue;
                MISExtractor.Global.Get().WriteConfig();
                Display(OAuthStatus.Valid);
            }
            catch (Exception exc)
            {
                // request_token and the typed code are left as they are, so the user can correct
                // the code and try again.
                System.Windows.Forms.MessageBox.Show(exc.Message);
                Display(OAuthStatus.TokenRequired);
            }
        }

        private void lnkReset_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Gets a new request token before the saved keys are cleared, so the next login uses a
            // token that has not been used before; when the server can't give one, the error is shown
            // and the keys are cleared all the same.
            try
            {
                request_token = consumer.ObtainUnauthorizedRequestToken(server + "/api/1/oauth1.php/request-token", server + "/");
            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(exc.Message);
            }

            txtAuthorisationCode.Text = string.Empty;

            MISExtractor.Global.Get().OAuthPrivateKey = "";
            MISExtractor.Global.Get().OAuthPublicKey = "";
            MISExtractor.Global.Get().WriteConfig();
            Display(OAuthStatus.TokenRequired);
        }
    }
}
