namespace LanroMex.OAuth
{
    /// <summary>
    /// One request field; the value is sent as its text. Names starting with "oauth_" are OAuth
    /// protocol values and go in the Authorization header instead.
    /// </summary>
    public class Parameter
    {
        public string Name { get; private set; }
        public string Value { get; private set; }

        public Parameter(string name, object value)
        {
            this.Name = name;
            this.Value = value == null ? string.Empty : value.ToString();
        }
    }

    /// <summary>
    /// A file sent as a multipart part under the field name, with the given file name and type.
    /// </summary>
    public class FileParameter : Parameter
    {
        public string FileName { get; private set; }
        public string Mime { get; private set; }
        public string Path { get; private set; }

        public FileParameter(string field, string fileName, string mime, string path)
            : base(field, fileName)
        {
            this.FileName = fileName;
            this.Mime = mime;
            this.Path = path;
        }
    }
}
