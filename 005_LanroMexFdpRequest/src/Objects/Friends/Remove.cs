using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Friends
{
    /// <summary>
    /// Request data for Remove; it sends no fields.
    /// </summary>
    public class Remove : Base
    {
    }
}
