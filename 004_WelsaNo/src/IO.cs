/*
 * Declares an internal class whose only member is an empty constructor.
 */
namespace WelsaNo
{
    internal class IO
    {
        public IO()
        {
        }
    }
}
