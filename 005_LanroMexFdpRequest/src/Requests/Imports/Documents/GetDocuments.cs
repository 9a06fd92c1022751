/*
 * Binds the GetDocuments data object to the method "imports.documents.getDocuments", sent as an
 * HTTP GET request.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Imports.Documents
{
    public class GetDocuments : Api.Request.Requests.Base<Objects.Imports.Documents.GetDocuments>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
        public override string FrogMethod { get { return "imports.documents.getDocuments"; } }
    }
}
