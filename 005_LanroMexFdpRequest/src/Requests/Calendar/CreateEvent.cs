/*
 * Binds the calendar CreateEvent data to the method "calendar.createEvent" over POST; the short
 * Base name resolves through the imported Api.Request.Requests namespace.
 */
using LanroMex.Api.Request.Requests;
using LanroMex.Fdp.Request.Objects.Calendar;
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Calendar
{
    public class CreateEvent : Base<Objects.Calendar.CreateEvent>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.POST; } }
        public override string FrogMethod { get { return "calendar.createEvent"; } }
    }
}
