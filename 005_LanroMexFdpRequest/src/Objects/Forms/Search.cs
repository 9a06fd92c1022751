using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Forms
{
    /// <summary>
    /// Request data for Search; it sends no fields.
    /// </summary>
    public class Search : Base
    {
    }
}
