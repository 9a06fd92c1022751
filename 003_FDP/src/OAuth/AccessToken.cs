/*
 * Immutable OAuth token value and secret, set once in the constructor; Server passes it to the
 * Consumer on every protected request.
 */
namespace FDP.OAuth
{
    public class AccessToken : IToken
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

        public AccessToken(string tokenValue, string tokenSecret)
        {
            _tokenValue = tokenValue;
            _tokenSecret = tokenSecret;
        }

    }
}
