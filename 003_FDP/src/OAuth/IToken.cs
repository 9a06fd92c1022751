/*
 * Contract for an OAuth token: a value paired with its secret.
 */
namespace FDP.OAuth
{
    public interface IToken
    {
        string TokenValue { get; }
        string TokenSecret { get; }
    }
}
