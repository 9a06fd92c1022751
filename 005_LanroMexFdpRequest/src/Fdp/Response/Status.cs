namespace LanroMex.Fdp.Response
{
    /// <summary>
    /// The reply's &lt;status&gt;: code 0 is success, anything else is an error with a message.
    /// </summary>
    public class Status
    {
        public int Code { get; set; }
        public string Message { get; set; }
    }
}
