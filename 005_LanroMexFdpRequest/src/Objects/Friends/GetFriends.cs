using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Friends
{
    /// <summary>
    /// Request data for GetFriends; it sends no fields.
    /// </summary>
    public class GetFriends : Base
    {
    }
}
