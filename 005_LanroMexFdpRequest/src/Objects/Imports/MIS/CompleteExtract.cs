/*
 * Request data that marks the extract named by its UUID as finished, with a success flag and a
 * message.
 */
using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Imports.MIS
{
    public class CompleteExtract : Base
    {
        public string ExtractUuid { get; set; }
        public bool Success { get; set; }
        public string Message { get; set; }
    }
}
