namespace LanroMex.Api.Request.Enums
{
    /// <summary>
    /// Type of a user search (Users.Search); no values are named by the callers.
    /// </summary>
    public enum SearchType
    {
    }
}
