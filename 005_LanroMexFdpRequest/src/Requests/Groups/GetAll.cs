/*
 * Binds the groups GetAll data object to the method "groups.getAll", sent as an HTTP GET.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Groups
{
    public class GetAll : Api.Request.Requests.Base<Objects.Groups.GetAll>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
        public override string FrogMethod { get { return "groups.getAll"; } }
    }
}
