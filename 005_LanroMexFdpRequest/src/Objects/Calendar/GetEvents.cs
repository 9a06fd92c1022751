using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Calendar
{
    /// <summary>
    /// Request data for GetEvents; it sends no fields.
    /// </summary>
    public class GetEvents : Base
    {
    }
}
