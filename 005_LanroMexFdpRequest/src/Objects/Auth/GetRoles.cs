using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Auth
{
    /// <summary>
    /// Request data for GetRoles; it sends no fields.
    /// </summary>
    public class GetRoles : Base
    {
    }
}
