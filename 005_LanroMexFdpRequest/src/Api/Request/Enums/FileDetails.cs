namespace LanroMex.Api.Request.Enums
{
    /// <summary>
    /// Extra file fields asked for by the web file requests; no values are named by the callers.
    /// </summary>
    public enum FileDetails
    {
    }
}
