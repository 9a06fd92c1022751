using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Google
{
    /// <summary>
    /// Request data for GetCalendarEvents; it sends no fields.
    /// </summary>
    public class GetCalendarEvents : Base
    {
    }
}
