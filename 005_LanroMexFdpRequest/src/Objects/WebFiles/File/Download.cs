/*
 * Request data for downloading one file, identified by its int id.
 */
using LanroMex.Api.Request.Attributes;
using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.WebFiles.File
{
    public class Download : Base
    {
        [Parameter("id")]
        public int Id { get; set; }
    }
}
