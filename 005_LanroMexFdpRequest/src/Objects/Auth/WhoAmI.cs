using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Auth
{
    /// <summary>
    /// Request data for WhoAmI; it sends no fields.
    /// </summary>
    public class WhoAmI : Base
    {
    }
}
