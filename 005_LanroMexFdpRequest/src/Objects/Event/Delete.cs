using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Event
{
    /// <summary>
    /// Request data for Delete; it sends no fields.
    /// </summary>
    public class Delete : Base
    {
    }
}
