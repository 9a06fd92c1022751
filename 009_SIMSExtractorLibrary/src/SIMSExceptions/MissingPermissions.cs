using System;

namespace SIMSExtractorLibrary.SIMSExceptions
{
    /// <summary>
    /// Raised when the logged-in user lacks the permissions needed to run a report.
    /// </summary>
    public class MissingPermissions : Exception
    {
        // this is held here just so it can be reported to the log.
        private SIMSPermissions simsPermissions;
        public SIMSPermissions SIMSPermissions { get { return this.simsPermissions; } set { this.simsPermissions = value; } }

        public MissingPermissions() : base("Missing the requried permissions.") { }
    }
}
