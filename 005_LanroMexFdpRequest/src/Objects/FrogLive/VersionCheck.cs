using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.FrogLive
{
    /// <summary>
    /// Request data for VersionCheck; it sends no fields.
    /// </summary>
    public class VersionCheck : Base
    {
    }
}
