/*
 * Request data for info on one or more files chosen by id, with a list of the detail kinds to
 * include.
 */
using System.Collections.Generic;
using LanroMex.Api.Request.Attributes;
using LanroMex.Api.Request.Enums;
using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.WebFiles.File
{
    public class GetInfo : Base
    {
        [Parameter("id", Required = true)]
        public List<int> FileIds { get; private set; }

        [Parameter("details")]
        public List<FileDetails> Details { get; private set; }

        /// <summary>
        /// Both lists start empty behind private setters; FileIds is marked required, so callers
        /// add at least their ids before use.
        /// </summary>
        public GetInfo()
        {
            this.FileIds = new List<int>();
            this.Details = new List<FileDetails>();
        }
    }
}
