/*
 * Request data for a user search: optional text filters on external id, names and username, a list
 * of group ids, a result limit, the detail kinds to return, and a required search type.
 */
using System.Collections.Generic;
using LanroMex.Api.Request.Attributes;
using LanroMex.Api.Request.Enums;
using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Users
{
    public class Search : Base
    {
        [Parameter("external_id")]
        public string ExternalId { get; set; }

        [Parameter("firstname")]
        public string Firstname { get; set; }

        [Parameter("surname")]
        public string Surname { get; set; }

        [Parameter("username")]
        public string Username { get; set; }

        [Parameter("group")]
        public List<int> GroupIds { get; private set; }

        /// <summary>
        /// Required, but as an enum it always holds some value, its zero value when never set.
        /// </summary>
        [Parameter("type", Required = true)]
        public SearchType Type { get; set; }

        [Parameter("limit")]
        public int Limit { get; set; }

        [Parameter("details")]
        public List<UserDetails> Details { get; private set; }

        /// <summary>
        /// Both lists start empty and have private setters, so callers add group ids and detail
        /// kinds rather than replace the lists.
        /// </summary>
        public Search()
        {
            this.GroupIds = new List<int>();
            this.Details = new List<UserDetails>();
        }
    }
}
