/*
 * Binds the friends Add data object to the method "friends.add", sent as an HTTP POST.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Friends
{
    public class Add : Api.Request.Requests.Base<Objects.Friends.Add>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.POST; } }
        public override string FrogMethod { get { return "friends.add"; } }
    }
}
