/*
 * Binds the ExtraFields Set data object to the method "extrafields.set", sent as an HTTP POST.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.ExtraFields
{
    public class Set : Api.Request.Requests.Base<Objects.ExtraFields.Set>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.POST; } }
        public override string FrogMethod { get { return "extrafields.set"; } }
    }
}
