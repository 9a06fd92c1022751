/*
 * Holds the metadata of one document that the Gateway in FDP.Documents sends on import:
 * identifiers, name, description, category, file type, owning User and last-modified time. Each
 * property passes straight through to its field, and the strings start empty rather than null.
 */
using System;
using FDP.Documents;

namespace FDP
{
    public class Document
    {
        private string id = string.Empty;
        private string name = string.Empty;
        private string description = string.Empty;
        private string category_name = string.Empty;
        private string external_id = string.Empty;
        private string file_type = string.Empty;

        /// <summary>
        /// Null until set, and every import path reads User.Uuid, so a document without a user
        /// throws there.
        /// </summary>
        private User user;
        /// <summary>
        /// An unset document therefore sends a creation_date of 0 seconds, since Gateway subtracts
        /// this same epoch.
        /// </summary>
        private DateTime last_modified = new DateTime(1970, 01, 01);

        public string Id
        {
            get { return id; }
            set { id = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        public string CategoryName
        {
            get { return category_name; }
            set { category_name = value; }
        }
        public string ExternalId
        {
            get { return external_id; }
            set { external_id = value; }
        }

        public string FileType
        {
            get { return file_type; }
            set { file_type = value; }
        }

        public User User
        {
            get { return user; }
            set { user = value; }
        }

        public DateTime LastModified
        {
            get { return last_modified; }
            set { last_modified = value; }
        }
    }
}
