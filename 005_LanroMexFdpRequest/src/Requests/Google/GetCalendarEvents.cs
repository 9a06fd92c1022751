/*
 * Binds the GetCalendarEvents data object to the method "google.getCalendarEvents", sent as an
 * HTTP GET request.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Google
{
    public class GetCalendarEvents : Api.Request.Requests.Base<Objects.Google.GetCalendarEvents>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
        public override string FrogMethod { get { return "google.getCalendarEvents"; } }
    }
}
