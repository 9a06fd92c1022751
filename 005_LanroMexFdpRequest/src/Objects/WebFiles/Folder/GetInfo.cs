/*
 * Request data for info on folders, chosen by a list of folder ids or by a user id, with a list of
 * detail kinds to return.
 */
using System.Collections.Generic;
using LanroMex.Api.Request.Attributes;
using LanroMex.Api.Request.Enums;
using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.WebFiles.Folder
{
    public class GetInfo : Base
    {
        /// <summary>
        /// Explicitly marked not required, unlike the id list of the file GetInfo request.
        /// </summary>
        [Parameter("id", Required = false)]
        public List<int> FolderIds { get; private set; }

        [Parameter("user_id")]
        public int UserId { get; set; }

        [Parameter("details")]
        public List<FileDetails> Details { get; private set; }

        /// <summary>
        /// Both lists start empty and have private setters.
        /// </summary>
        public GetInfo()
        {
            this.FolderIds = new List<int>();
            this.Details = new List<FileDetails>();
        }
    }
}
