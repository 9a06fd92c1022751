using System.Collections.Generic;
using System.Xml;
using FDP.OAuth;

namespace FDP.Users
{
    /// <summary>
    /// Looks users up on a Server; like the documents gateway, one shared instance per process.
    /// </summary>
    public class Gateway
    {
        private Server server;

        private Gateway(Server server)
        {
            this.server = server;
        }

        private static Gateway gateway;
        public static Gateway Instance(Server server)
        {
            if (gateway == null)
                gateway = new Gateway(server);

            return gateway;
        }

        /// <summary>
        /// users.getInfo by external id; the reply's data holds the user's uuid.
        /// </summary>
        public User GetByExternalId(string externalId)
        {
            List<Parameter> paramaters = new List<Parameter>();
            paramaters.Add(new Parameter("external_id", externalId));

            XmlDocument doc = server.Get("users.getInfo", paramaters);

            XmlNode uuid = doc.DocumentElement.SelectSingleNode("data//uuid");
            if (uuid == null || uuid.InnerText == string.Empty)
                throw new NoUserException(externalId);

            User user = new User();
            user.Uuid = uuid.InnerText;
            return user;
        }
    }
}
