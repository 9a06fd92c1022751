using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Event
{
    /// <summary>
    /// Request data for Create; it sends no fields.
    /// </summary>
    public class Create : Base
    {
    }
}
