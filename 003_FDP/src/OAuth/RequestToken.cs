namespace FDP.OAuth
{
    /// <summary>
    /// The unauthorised token the user signs in with; traded for an AccessToken afterwards.
    /// </summary>
    public class RequestToken : IToken
    {
        private string _tokenValue;
        private string _tokenSecret;

        public string TokenValue
        {
            get { return _tokenValue; }
        }

        public string TokenSecret
        {
            get { return _tokenSecret; }
        }

        public RequestToken(string tokenValue, string tokenSecret)
        {
            _tokenValue = tokenValue;
            _tokenSecret = tokenSecret;
        }
    }
}
