using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Friends
{
    /// <summary>
    /// Request data for GetSuggestions; it sends no fields.
    /// </summary>
    public class GetSuggestions : Base
    {
    }
}
