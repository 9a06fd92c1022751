using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.FrogLive
{
    /// <summary>
    /// Request data for GetSettings; it sends no fields.
    /// </summary>
    public class GetSettings : Base
    {
    }
}
