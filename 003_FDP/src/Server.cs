/*
 * Sends OAuth-signed requests to a host's /api/1/ endpoint and parses the XML reply. Get and the
 * four-argument Set append fmt and method to the caller's list, call the Consumer with the access
 * token and the host as realm, and throw FDPException when the root's status code is not 0. The
 * shorter Set overloads forward to the four-argument one, which uses the file-capable call when
 * files are given. Users() and Documents() hand out the shared gateways.
 */
using System.IO;
using System.Xml;
using System.Net;
using System.Collections.Generic;
using FDP.OAuth;
using Krystalware.UploadHelper;

namespace FDP
{
    public class Server
    {
        private string url = string.Empty;
        /// <summary>
        /// Defaults to https and has no setter here, so Get and the Set overloads without a flag
        /// always use https.
        /// </summary>
        private bool ssl = true;
        private Consumer consumer;
        private AccessToken accessToken;

        public Server(string url, Consumer consumer, AccessToken accessToken)
        {
            this.url = url;
            this.consumer = consumer;
            this.accessToken = accessToken;
        }

        public FDP.Users.Gateway Users()
        {
            return FDP.Users.Gateway.Instance(this);
        }
        public FDP.Documents.Gateway Documents()
        {
            return FDP.Documents.Gateway.Instance(this);
        }

        internal XmlDocument Get(string method, List<Parameter> paramaters)
        {
            // The caller's list is modified, so reusing one list for a second call sends fmt and
            // method twice.
            paramaters.Add(new Parameter("fmt", "Xml"));
            paramaters.Add(new Parameter("method", method));
            // https unless ssl is off, and the host is passed as the realm.
            string rsltString;
            using (HttpWebResponse response = consumer.AccessProtectedResource(accessToken, (ssl ? "https://" : "http://") + url + "/api/1/", "GET", url, paramaters.ToArray()))
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                rsltString = reader.ReadToEnd();
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver keeps LoadXml from fetching external DTDs or entities named in the
            // reply.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(rsltString);

            XmlNode status_node = xmlDoc.DocumentElement.SelectSingleNode("status");
            // The root must hold a status element with code and message children; a reply without
            // them fails with a NullReferenceException instead.
            if (status_node["code"].InnerText != "0")
                throw new FDPException(status_node["code"].InnerText, status_node["message"].InnerText);

            return xmlDoc;
        }

        internal XmlDocument Set(string method, List<Parameter> paramaters)
        {
            return Set(method, paramaters, new List<UploadFile>());
        }

        internal XmlDocument Set(string method, List<Parameter> paramaters, List<UploadFile> files)
        {
            // Without an explicit flag, the server's ssl setting applies.
            return Set(method, paramaters, files, ssl);
        }

        internal XmlDocument Set(string method, List<Parameter> paramaters, List<UploadFile> files, bool ssl)
        {
            paramaters.Add(new Parameter("fmt", "Xml"));
            paramaters.Add(new Parameter("method", method));
            HttpWebResponse response = null;

            string prefix = "http://";
            if (ssl)
                prefix = "https://";

            try
            {
                if (files.Count == 0)
                    response = consumer.AccessProtectedResource(accessToken, prefix + url + "/api/1/?method=" + method + "&fmt=xml", "POST", url, paramaters.ToArray());
                else
                    response = consumer.AccessProtectedResourceFiles(accessToken, prefix + url + "/api/1/?method=" + method + "&fmt=xml", "POST", url, paramaters.ToArray(), files);
            }
            catch (WebException e)
            {
                // An HTTP error reply still has a body, so it is parsed like a success to surface
                // the server's status; with no response at all this is null and the read below
                // fails.
                response = (HttpWebResponse)e.Response;
            }

            string rsltString = string.Empty; 

            try
            {
                using (response)
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    rsltString = reader.ReadToEnd();

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(rsltString);

                XmlNode status_node = xmlDoc.DocumentElement.SelectSingleNode("status");
                if (status_node["code"].InnerText != "0")
                    throw new FDPException(status_node["code"].InnerText, status_node["message"].InnerText);

                return xmlDoc;
            }
            catch (System.Exception x)
            {
                // An FDPException keeps its Code; any other failure is rethrown as a plain
                // Exception with only the message.
                if (x is FDPException) throw;
                throw new System.Exception(x.Message);
            }
        }
    }
}
