using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Event
{
    /// <summary>
    /// Request data for Update; it sends no fields.
    /// </summary>
    public class Update : Base
    {
    }
}
