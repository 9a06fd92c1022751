/*
 * Binds the GetMembers data object to the method "groups.getMembers", sent as an HTTP GET request.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Groups
{
    public class GetMembers : Api.Request.Requests.Base<Objects.Groups.GetMembers>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
        public override string FrogMethod { get { return "groups.getMembers"; } }
    }
}
