/*
 * Binds the calendar GetEvents data object to the method "calendar.getEvents", sent as an HTTP
 * GET.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Calendar
{
    public class GetEvents : Api.Request.Requests.Base<Objects.Calendar.GetEvents>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
        public override string FrogMethod { get { return "calendar.getEvents"; } }
    }
}
