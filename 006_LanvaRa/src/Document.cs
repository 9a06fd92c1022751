/*
 * Plain settable record for one document returned by Documents.Gateway: ID, modification time,
 * display and stored file names, description and MIME type.
 */
using System;

namespace LanvaRa
{
    public class Document
    {
        private int id;
        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// LastModified defaults to the moment the object was created.
        /// </summary>
        private DateTime last_modified = DateTime.Now;
        public DateTime LastModified
        {
            get { return this.last_modified; }
            set { this.last_modified = value; }
        }

        private string stored_file_name = String.Empty;
        /// <summary>
        /// FileName is backed by file_name and StoredFileName by stored_file_name. Each field is
        /// declared just above the other's property.
        /// </summary>
        public string FileName
        {
            get { return this.file_name; }
            set { this.file_name = value; }
        }
        
        private string file_name = String.Empty;
        public string StoredFileName
        {
            get { return this.stored_file_name; }
            set { this.stored_file_name = value; }
        }

        private string description = String.Empty;
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        private string file_type = String.Empty;
        public string FileType
        {
            get { return this.file_type; }
            set { this.file_type = value; }
        }

        public Document()
        {
      
        }
    }
}
