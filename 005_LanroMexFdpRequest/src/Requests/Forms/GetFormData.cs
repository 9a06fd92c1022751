/*
 * Binds the GetFormData data object to the method "forms.getFormData", sent as an HTTP GET.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Forms
{
    public class GetFormData : Api.Request.Requests.Base<Objects.Forms.GetFormData>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
        public override string FrogMethod { get { return "forms.getFormData"; } }
    }
}
