/*
 * Request data for creating a file in a folder, carrying the folder id, a name, a description and
 * the file itself.
 */
using LanroMex.Api.Request.Attributes;
using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.WebFiles.File
{
    public class Create : Base
    {
        [Parameter("folder_id")]
        public int FolderId { get; set; }

        [Parameter("name")]
        public string Name { get; set; }

        [Parameter("description")]
        public string Description { get; set; }

        [Parameter("file")]
        public Request.Objects.File File { get; set; }

        /// <summary>
        /// The File object is created up front, so callers set its members on an existing instance
        /// instead of assigning one.
        /// </summary>
        public Create()
        {
            this.File = new Request.Objects.File();
        }
    }
}
