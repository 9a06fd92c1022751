using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Google
{
    /// <summary>
    /// Request data for GetCurrentMail; it sends no fields.
    /// </summary>
    public class GetCurrentMail : Base
    {
    }
}
