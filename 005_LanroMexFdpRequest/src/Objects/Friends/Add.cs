using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Friends
{
    /// <summary>
    /// Request data for Add; it sends no fields.
    /// </summary>
    public class Add : Base
    {
    }
}
