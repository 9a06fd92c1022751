namespace LanroMex.Api.Request.Objects
{
    /// <summary>
    /// The data of one request; its [Parameter] properties are the fields sent.
    /// </summary>
    public abstract class Base
    {
    }
}
