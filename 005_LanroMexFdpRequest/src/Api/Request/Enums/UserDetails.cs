namespace LanroMex.Api.Request.Enums
{
    /// <summary>
    /// Extra user fields asked for by Users.Search; no values are named by the callers.
    /// </summary>
    public enum UserDetails
    {
    }
}
