using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Calendar
{
    /// <summary>
    /// Request data for GetInfo; it sends no fields.
    /// </summary>
    public class GetInfo : Base
    {
    }
}
