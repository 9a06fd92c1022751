namespace FDP
{
    /// <summary>
    /// A Frog user, known by the uuid the server gives it.
    /// </summary>
    public class User
    {
        private string uuid = string.Empty;

        public string Uuid
        {
            get { return uuid; }
            set { uuid = value; }
        }
    }
}
