/*
 * Request data for listing a folder's contents: the required int folder id and a list of detail
 * kinds to return.
 */
using System.Collections.Generic;
using LanroMex.Api.Request.Attributes;
using LanroMex.Api.Request.Enums;
using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.WebFiles.Folder
{
    public class GetContents : Base
    {
        [Parameter("id", Required = true)]
        public int FolderId { get; set; }

        [Parameter("details")]
        public List<FileDetails> Details { get; private set; }

        /// <summary>
        /// Details starts empty and has a private setter, so it can be filled but never replaced or
        /// null.
        /// </summary>
        public GetContents()
        {
            this.Details = new List<FileDetails>();
        }
    }
}
