using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Imports.Documents
{
    /// <summary>
    /// The document's details and its file, both created empty for the caller to fill.
    /// </summary>
    public class Import : Base
    {
        public Document Document { get; private set; }
        public Request.Objects.File File { get; private set; }

        public Import()
        {
            this.Document = new Document();
            this.File = new Request.Objects.File();
        }
    }
}
