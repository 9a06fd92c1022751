using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Imports.Documents
{
    /// <summary>
    /// Request data for GetDocuments; it sends no fields.
    /// </summary>
    public class GetDocuments : Base
    {
    }
}
