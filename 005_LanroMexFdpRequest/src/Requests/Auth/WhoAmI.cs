/*
 * Binds the WhoAmI data object to the remote method "auth.whoAmI", sent as an HTTP GET.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Auth
{
    public class WhoAmI : Api.Request.Requests.Base<Objects.Auth.WhoAmI>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
        public override string FrogMethod { get { return "auth.whoAmI"; } }
    }
}
