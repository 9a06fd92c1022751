/*
 * Holds the program's single SIMS session. LogInUser connects to the configured or given server
 * and database, gets a database signature, initialises the SIMS login with it, and then copies the
 * current school's LEA number, school number and name into the shared School object. Logout ends
 * the SIMS session when a signature is held and then clears it. Errors from either method are kept
 * in ErrorMessage rather than thrown.
 */
using System;
using SIMS.Processes;
using SIMS.Entities;

namespace LanvaRa
{
    /// <summary>
    /// This Class Logs on to SIMS when used with a 3rd Party Login
    /// </summary>
    public class Login
    {
        #region vars
        private int signature;
        private SIMS.Processes.Login loginProcess;
        private string errorMessage = "";
        #endregion
        #region Lets
        public int Signature
        {
            get { return this.signature; }
        }
        public string ErrorMessage
        {
            get { return this.errorMessage; }
        }
        #endregion


        private static Login login;
        //makes it a singleton
        private Login() { }
        public static Login Get()
        {
            if (login == null)
            {
                login = new Login();
            }
            return login;
        }
        #region 3rd party Log in
        public bool LogInUser()
        {
            return this.LogInUser(Global.Get().SIMSServer.ServerName, Global.Get().SIMSServer.DatabaseName);
        }

        /// <summary>
        /// An empty server or database falls back to the configured value, while a null argument
        /// throws before the try is reached. On failure, errorMessage holds the exception text and
        /// false is returned. A later success does not clear errorMessage.
        /// </summary>
        public bool LogInUser(String server, String database)
        {
            bool success = false;
            if (server.Length == 0) { server = Global.Get().SIMSServer.ServerName; }
            if (database.Length == 0) { database = Global.Get().SIMSServer.DatabaseName; }

            try
            {
                // now that we have our connection strings - lets load up the SIMS library and log on to the database
                loginProcess = new SIMS.Processes.Login(server,database);
                this.signature = loginProcess.GetDatabaseSignature(Global.Get().SIMSUser.Username, Global.Get().SIMSUser.Password, "TPA1", true);
                // Init needs the signature obtained just above. The School values below are read
                // from Cache.CurrentSchool, so they are copied only after both calls have run.
                loginProcess.Init(this.signature, Global.Get().SIMSUser.Username, Global.Get().SIMSUser.Password);

                DatabaseMode mode = new DatabaseMode(false);
                Cache.CurrentDatabase.DatabaseMode = mode;
                WelsaNo.School.Get().LEACode = Cache.CurrentSchool.LEANumber;
                WelsaNo.School.Get().SchoolCode = Cache.CurrentSchool.SchoolNumber;
                WelsaNo.School.Get().SchoolName = Cache.CurrentSchool.SchoolName;
                SIMS.Entities.Cache.ThirdPartyLogin = true;
                success = true;
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
            }
            return success;
        }
        public bool Logout()
        {
            bool loggedout = false;
            try
            {
                // A zero signature means no login got as far as a signature, so the SIMS logout is
                // skipped. Either way, signature and loginProcess are reset below, and true is
                // returned unless the SIMS logout threw.
                if (this.signature != 0)
                {
                    this.loginProcess.Logout();
                }
                loggedout = true;
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
            }
            this.signature = 0;
            this.loginProcess = null;
            return loggedout;
        }


        #endregion

    }
}
