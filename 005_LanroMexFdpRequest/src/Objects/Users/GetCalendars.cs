/*
 * Request data for user calendars, chosen by a list of user ids, a list of usernames, or both.
 */
using System.Collections.Generic;
using LanroMex.Api.Request.Attributes;
using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Users
{
    public class GetCalendars : Base
    {
        [Parameter("id")]
        public List<int> UserIds { get; private set; }

        [Parameter("username")]
        public List<string> Usernames { get; private set; }

        /// <summary>
        /// Both lists are created empty here and have private setters, so callers add to them and
        /// they are never null.
        /// </summary>
        public GetCalendars()
        {
            this.UserIds = new List<int>();
            this.Usernames = new List<string>();
        }
    }
}
