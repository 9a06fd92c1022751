/*
 * Binds the event Update data object to the method "event.update", sent as an HTTP POST.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Event
{
    public class Update : Api.Request.Requests.Base<Objects.Event.Update>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.POST; } }
        public override string FrogMethod { get { return "event.update"; } }
    }
}
