/*
 * Binds the event Delete data object to the method "event.delete", sent as an HTTP GET.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Event
{
    public class Delete : Api.Request.Requests.Base<Objects.Event.Delete>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
        public override string FrogMethod { get { return "event.delete"; } }
    }
}
