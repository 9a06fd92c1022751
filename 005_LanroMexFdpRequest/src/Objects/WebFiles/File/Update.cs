/*
 * Request data for updating a file: its id, a new name or description, a replacement file, and two
 * required fields, the previous modified date and the overwrite flag.
 */
using LanroMex.Api.Request.Attributes;
using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.WebFiles.File
{
    public class Update : Base
    {
        [Parameter("id")]
        public int Id { get; set; }

        [Parameter("name")]
        public string Name { get; set; }

        [Parameter("description")]
        public string Description { get; set; }

        /// <summary>
        /// Held as a plain string, so its format is exactly what the caller supplies.
        /// </summary>
        [Parameter("previous_modified_date", Required = true)]
        public string PreviousModifiedDate { get; set; }

        /// <summary>
        /// Required, but a bool always has a value, false unless the caller sets it.
        /// </summary>
        [Parameter("overwrite", Required = true)]
        public bool Overwrite { get; set; }

        [Parameter("file")]
        public Request.Objects.File File { get; set; }

        /// <summary>
        /// The File object is created up front, so callers fill in its members.
        /// </summary>
        public Update()
        {
            this.File = new Request.Objects.File();
        }
    }
}
