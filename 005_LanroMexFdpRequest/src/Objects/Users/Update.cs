/*
 * Request data for updating one user, identified by the required int id, with optional new names,
 * username, profile id, birth date and status.
 */
using System;
using LanroMex.Api.Request.Attributes;
using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Users
{
    public class Update : Base
    {
        [Parameter("id", Required = true)]
        public int Id { get; set; }

        [Parameter("firstname")]
        public string Firstname { get; set; }

        [Parameter("surname")]
        public string Surname { get; set; }

        [Parameter("username")]
        public string Username { get; set; }

        [Parameter("profile_id")]
        public string ProfileId { get; set; }

        /// <summary>
        /// Nullable, so an unset birth date stays null instead of taking DateTime's default value.
        /// </summary>
        [Parameter("dob")]
        public DateTime? Dob { get; set; }

        [Parameter("status")]
        public string Status { get; set; }
    }
}
