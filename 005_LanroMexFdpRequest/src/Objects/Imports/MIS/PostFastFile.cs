/*
 * Request data that uploads a typed file into the extract named by ExtractUuid. The constructor
 * creates File, which callers fill in place.
 */
using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Imports.MIS
{
    public class PostFastFile : Base
    {
        public Request.Objects.File File { get; private set; }
        public string ExtractUuid { get; set; }
        public string FileType { get; set; }

        public PostFastFile()
        {
            this.File = new Request.Objects.File();
        }
    }
}
