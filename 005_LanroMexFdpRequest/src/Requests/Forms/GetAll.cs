/*
 * Binds the forms GetAll data object to the method "forms.getAll", sent as an HTTP GET.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Forms
{
    public class GetAll : Api.Request.Requests.Base<Objects.Forms.GetAll>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
        public override string FrogMethod { get { return "forms.getAll"; } }
    }
}
