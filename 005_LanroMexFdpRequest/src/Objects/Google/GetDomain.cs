using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Google
{
    /// <summary>
    /// Request data for GetDomain; it sends no fields.
    /// </summary>
    public class GetDomain : Base
    {
    }
}
