/*
 * Binds the friends Remove data object to the method "friends.remove", sent as an HTTP POST.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Friends
{
    public class Remove : Api.Request.Requests.Base<Objects.Friends.Remove>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.POST; } }
        public override string FrogMethod { get { return "friends.remove"; } }
    }
}
