/*
 * OAuth 1 access token whose key and secret are set only by the constructor.
 */
namespace LanroMex.OAuth.OAuth1
{
    public class AccessToken
    {
        public string Key { get; private set; }
        public string Secret { get; private set; }

        public AccessToken(string key, string secret)
        {
            this.Key = key;
            this.Secret = secret;
        }
    }
}
