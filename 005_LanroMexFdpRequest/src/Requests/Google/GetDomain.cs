/*
 * Binds the GetDomain data object to the method "google.getDomain", sent as an HTTP GET request.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Google
{
    public class GetDomain : Api.Request.Requests.Base<Objects.Google.GetDomain>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
        public override string FrogMethod { get { return "google.getDomain"; } }
    }
}
