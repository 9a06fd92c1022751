/*
 * Declares an internal class whose only member is an empty constructor.
 */
using WelsaNo.MIS;

namespace WelsaNo
{
    internal class Extract
    {
        public Extract()
        {
        }
    }
}
