/*
 * Binds the FrogLive GetSettings data object to the method "froglive.getSettings", sent as HTTP
 * GET.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.FrogLive
{
    public class GetSettings : Api.Request.Requests.Base<Objects.FrogLive.GetSettings>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
        public override string FrogMethod { get { return "froglive.getSettings"; } }
    }
}
