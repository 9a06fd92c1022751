using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Calendar
{
    /// <summary>
    /// Request data for CreateEvent; it sends no fields.
    /// </summary>
    public class CreateEvent : Base
    {
    }
}
