// Stand-in for Krystalware.UploadHelper (a multipart file upload library not served by any package
// registry): only the members FDP calls, written from those calls.
using System.IO;

namespace Krystalware.UploadHelper
{
    /// <summary>
    /// One file part of a multipart upload: its content, field name, file name and type.
    /// </summary>
    public class UploadFile
    {
        internal Stream Data { get; private set; }
        internal string FieldName { get; private set; }
        internal string FileName { get; private set; }
        internal string ContentType { get; private set; }

        /// <summary>
        /// The file at the path, sent under its own file name.
        /// </summary>
        public UploadFile(string fileName, string fieldName, string contentType)
            : this(null, fieldName, Path.GetFileName(fileName), contentType)
        {
            this.path = fileName;
        }

        public UploadFile(Stream data, string fieldName, string fileName, string contentType)
        {
            this.Data = data;
            this.FieldName = fieldName;
            this.FileName = fileName;
            this.ContentType = contentType;
        }

        private string path;

        /// <summary>
        /// The whole content: the file at the path, or the stream from its start when it can seek.
        /// </summary>
        internal void CopyTo(Stream destination)
        {
            if (this.path != null)
            {
                using (Stream file = File.OpenRead(this.path))
                    file.CopyTo(destination);
                return;
            }
            if (this.Data.CanSeek)
                this.Data.Position = 0;
            this.Data.CopyTo(destination);
        }
    }
}
