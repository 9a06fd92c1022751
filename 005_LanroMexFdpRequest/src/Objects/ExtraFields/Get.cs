using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.ExtraFields
{
    /// <summary>
    /// Request data for Get; it sends no fields.
    /// </summary>
    public class Get : Base
    {
    }
}
