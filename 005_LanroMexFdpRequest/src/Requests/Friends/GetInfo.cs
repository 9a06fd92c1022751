/*
 * Binds the friends GetInfo data object to the method "friends.getInfo", sent as an HTTP GET.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Friends
{
    public class GetInfo : Api.Request.Requests.Base<Objects.Friends.GetInfo>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
        public override string FrogMethod { get { return "friends.getInfo"; } }
    }
}
