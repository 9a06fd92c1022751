/*
 * Parses an import reply string into a Status that holds its integer code and its message text.
 */
using System.Xml;

namespace LanroMex.Fdp.Response.Responses
{
    /// <summary>
    /// The reply to imports.documents.import: &lt;response&gt;&lt;status&gt;&lt;code/&gt;&lt;message/&gt;&lt;/status&gt;...
    /// </summary>
    public class Import
    {
        public Status Status { get; private set; }

        public Import(string reply)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs or entities named in the reply are not fetched.
            doc.XmlResolver = null;
            doc.LoadXml(reply);
            XmlNode status = doc.DocumentElement.SelectSingleNode("status");

            this.Status = new Status();
            // int.Parse throws FormatException when the code is not an integer. A missing status,
            // code or message element throws NullReferenceException.
            this.Status.Code = int.Parse(status["code"].InnerText);
            this.Status.Message = status["message"].InnerText;
        }
    }
}
