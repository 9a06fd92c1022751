/*
 * The two HTTP verbs an OAuth request can be sent with.
 */
namespace LanroMex.OAuth
{
    public enum HttpMethod
    {
        GET,
        POST
    }
}
