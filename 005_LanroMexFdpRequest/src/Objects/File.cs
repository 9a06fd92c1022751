namespace LanroMex.Fdp.Request.Objects
{
    /// <summary>
    /// A local file to upload and its MIME type.
    /// </summary>
    public class File
    {
        public string Mime { get; set; }
        public string Path { get; set; }
    }
}
