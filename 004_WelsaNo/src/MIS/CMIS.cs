/*
 * Pairs a new instance of its company class with its own MISApplications value and name. The
 * default constructor uses CMISExtractor, and the other constructor lets the caller choose the
 * Applications value.
 */
namespace WelsaNo.MIS
{
    public class CMIS : MISApplication
    {
        public CMIS() :
            base( new Serco(), MISApplications.CMIS, "CMIS", Applications.CMISExtractor )
        {
        }

        public CMIS( Applications application ) :
            base( new Serco(), MISApplications.CMIS, "CMIS", application )
        {
        }
    }
}
