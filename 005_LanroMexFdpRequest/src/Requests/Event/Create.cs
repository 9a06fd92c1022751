/*
 * Binds the event Create data object to the method "event.create", sent as an HTTP POST.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Event
{
    public class Create : Api.Request.Requests.Base<Objects.Event.Create>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.POST; } }
        public override string FrogMethod { get { return "event.create"; } }
    }
}
