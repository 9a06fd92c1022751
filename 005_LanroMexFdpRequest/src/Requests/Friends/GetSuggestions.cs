/*
 * Binds the GetSuggestions data object to the method "friends.getSuggestions", sent as an HTTP GET
 * request.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Friends
{
    public class GetSuggestions : Api.Request.Requests.Base<Objects.Friends.GetSuggestions>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
        public override string FrogMethod { get { return "friends.getSuggestions"; } }
    }
}
