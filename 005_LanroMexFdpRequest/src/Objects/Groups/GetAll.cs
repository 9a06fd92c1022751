using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Groups
{
    /// <summary>
    /// Request data for GetAll; it sends no fields.
    /// </summary>
    public class GetAll : Base
    {
    }
}
