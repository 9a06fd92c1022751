/*
 * Binds the auth GetRoles data object to the remote method "auth.getRoles", sent as an HTTP GET.
 */
using LanroMex.Fdp.Request.Objects.Auth;
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Auth
{
    public class GetRoles : Api.Request.Requests.Base<Objects.Auth.GetRoles>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
        public override string FrogMethod { get { return "auth.getRoles"; } }
    }
}
