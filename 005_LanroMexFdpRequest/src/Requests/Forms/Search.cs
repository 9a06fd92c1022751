/*
 * Binds the forms Search data object to the method "forms.search", sent as an HTTP GET.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Forms
{
    public class Search : Api.Request.Requests.Base<Objects.Forms.Search>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
        public override string FrogMethod { get { return "forms.search"; } }
    }
}
