/*
 * Lists the applications this program distinguishes, as a plain enumeration.
 */
namespace WelsaNo
{
    public enum Applications
    {
        SIMSExtractor,
        CMISExtractor,
        FrogLive,
        SIMSLive
    }
}
