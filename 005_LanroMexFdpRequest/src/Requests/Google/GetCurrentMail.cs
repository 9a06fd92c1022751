/*
 * Binds the GetCurrentMail data object to the method "google.getCurrentMail", sent as an HTTP GET
 * request.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Google
{
    public class GetCurrentMail : Api.Request.Requests.Base<Objects.Google.GetCurrentMail>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
        public override string FrogMethod { get { return "google.getCurrentMail"; } }
    }
}
