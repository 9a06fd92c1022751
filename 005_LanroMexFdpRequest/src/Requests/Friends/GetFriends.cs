/*
 * Binds the GetFriends data object to the method "friends.getFriends", sent as an HTTP GET.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Friends
{
    public class GetFriends : Api.Request.Requests.Base<Objects.Friends.GetFriends>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
        public override string FrogMethod { get { return "friends.getFriends"; } }
    }
}
