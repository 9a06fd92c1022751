/*
 * Lazily creates one shared entry object whose Years method returns the single year-group gateway,
 * so callers reach group lookups through this chain.
 */
namespace LanvaRa.Groups
{
    public class Gateway
    {
        private static Gateway gateway;

        private Gateway()
        { 
        }

        public static Gateway Instance()
        { 
            if (gateway == null)
                gateway = new Gateway();

            return gateway;
        }

        #region Years
        public Years.Gateway Years()
        {
            return LanvaRa.Groups.Years.Gateway.Instance();
        }
        #endregion
    }
}
