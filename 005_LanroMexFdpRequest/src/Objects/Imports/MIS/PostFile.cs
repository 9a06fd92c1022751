/*
 * Request data carrying one file, which the constructor creates and callers fill in place, since
 * File has no public setter.
 */
using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Imports.MIS
{
    public class PostFile : Base
    {
        public Request.Objects.File File { get; private set; }

        public PostFile()
        {
            this.File = new Request.Objects.File();
        }
    }
}
