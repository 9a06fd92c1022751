/*
 * Binds the ExtraFields Get data object to the method "extrafields.get", sent as an HTTP GET.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.ExtraFields
{
    public class Get : Api.Request.Requests.Base<Objects.ExtraFields.Get>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
        public override string FrogMethod { get { return "extrafields.get"; } }
    }
}
