using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Groups
{
    /// <summary>
    /// Request data for GetMembers; it sends no fields.
    /// </summary>
    public class GetMembers : Base
    {
    }
}
