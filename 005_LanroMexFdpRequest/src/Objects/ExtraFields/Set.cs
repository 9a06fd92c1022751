using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.ExtraFields
{
    /// <summary>
    /// Request data for Set; it sends no fields.
    /// </summary>
    public class Set : Base
    {
    }
}
