namespace FDP.OAuth
{
    /// <summary>
    /// One request field, signed and sent by LanroMex's OAuth code.
    /// </summary>
    public class Parameter : LanroMex.OAuth.Parameter
    {
        public Parameter(string name, string value)
            : base(name, value)
        {
        }
    }
}
