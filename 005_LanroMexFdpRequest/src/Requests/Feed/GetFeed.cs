/*
 * Binds the GetFeed data object to the method "feed.getFeed", sent as an HTTP GET.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Feed
{
    public class GetFeed : Api.Request.Requests.Base<Objects.Feed.GetFeed>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
        public override string FrogMethod { get { return "feed.getFeed"; } }
    }
}
