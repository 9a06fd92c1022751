/*
 * Describes SIMS as an MIS application supplied by a new Capita instance.
 */
namespace WelsaNo.MIS
{
    public class SIMS : MISApplication
    {
        /// <summary>
        /// Without an argument, the application defaults to SIMSExtractor.
        /// </summary>
        public SIMS() :
            base( new Capita(), MISApplications.SIMS, "SIMS", Applications.SIMSExtractor)
        {
        }

        public SIMS( Applications application ) :
            base( new Capita(), MISApplications.SIMS, "SIMS", application )
        {
        }
    }
}
