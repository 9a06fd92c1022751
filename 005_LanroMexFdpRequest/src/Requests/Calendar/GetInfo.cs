/*
 * Binds the calendar GetInfo data object to the method "calendar.getInfo", sent as an HTTP GET.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Calendar
{
    public class GetInfo : Api.Request.Requests.Base<Objects.Calendar.GetInfo>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
        public override string FrogMethod { get { return "calendar.getInfo"; } }
    }
}
