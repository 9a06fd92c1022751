using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Feed
{
    /// <summary>
    /// Request data for GetFeed; it sends no fields.
    /// </summary>
    public class GetFeed : Base
    {
    }
}
