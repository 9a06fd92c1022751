/*
 * Binds the VersionCheck data object to the method "froglive.versionCheck", sent as an HTTP GET
 * request.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.FrogLive
{
    public class VersionCheck : Api.Request.Requests.Base<Objects.FrogLive.VersionCheck>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
        public override string FrogMethod { get { return "froglive.versionCheck"; } }
    }
}
