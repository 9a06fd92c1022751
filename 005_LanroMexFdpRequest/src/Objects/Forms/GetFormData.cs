using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Forms
{
    /// <summary>
    /// Request data for GetFormData; it sends no fields.
    /// </summary>
    public class GetFormData : Base
    {
    }
}
