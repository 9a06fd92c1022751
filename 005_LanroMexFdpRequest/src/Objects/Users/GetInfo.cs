/*
 * Request data for a single user's info, looked up either by an external id string or by an int
 * id.
 */
using LanroMex.Api.Request.Attributes;
using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Users
{
    public class GetInfo : Base
    {
        [Parameter("external_id")]
        public string ExternalId { get; set; }

        [Parameter("id")]
        public int Id { get; set; }
    }
}
