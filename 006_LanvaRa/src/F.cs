/*
 * Static shortcuts to the Students, Documents and Groups gateways, each obtained from that
 * gateway's Instance method. For example, F.Documents().Types().GetAll() reaches the document
 * types.
 */
namespace LanvaRa
{
    public static class F
    {
        public static LanvaRa.Students.Gateway   Students()
        {
            return LanvaRa.Students.Gateway.Instance();
        }

        public static LanvaRa.Documents.Gateway  Documents()
        {
            return LanvaRa.Documents.Gateway.Instance();
        }

        public static LanvaRa.Groups.Gateway     Groups()
        {
            return LanvaRa.Groups.Gateway.Instance();
        }
    }
}
