/*
 * Writes simple XML files through one shared instance: CreateXmlFile opens a UTF-8 indented writer
 * and starts the root element, then WriteToXmlFile appends elements to that same writer.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;
using System.IO;
using System.Text;

namespace WelsaNo
{
    public class Xml
    {
        private XmlTextWriter xmlTextWriter;
        /// <summary>
        /// Created on the first Get call and returned by every later call.
        /// </summary>
        private static Xml xml;
        private string defaultEncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";

        private Xml()
        {

        }

        public static Xml Get()
        {
            if (xml == null)
            {
                xml = new Xml();
            }

            return xml;
        }

        #region XML File Create and Edit Code
        public void CreateXmlFile(string fileName)
        {
            CreateXmlFile(fileName, string.Empty, string.Empty);
        }

        public void CreateXmlFile(string fileName, string root)
        {
            CreateXmlFile(fileName, root, string.Empty);
        }

        public void CreateXmlFile(string fileName, string root, string fileLocation)
        {
            // FileMode.Create overwrites any existing file at that path.
            FileStream fileStream = new FileStream(Files.Get().FullFilePath(fileName, fileLocation), FileMode.Create, FileAccess.Write);

            string encodedRoot = string.Empty;

            // Spaces are removed so "Pupil Data" becomes "PupilData"; an empty root becomes
            // XmlRoot.
            if (root.Length > 0)
            {
                encodedRoot = root.Replace(" ", "");
            }
            else
            {
                encodedRoot = "XmlRoot";
            }

            xmlTextWriter = new XmlTextWriter(fileStream, Encoding.UTF8);
            xmlTextWriter.Formatting = Formatting.Indented;
            xmlTextWriter.WriteStartElement(encodedRoot);
        }

        /// <summary>
        /// Needs CreateXmlFile first, since xmlTextWriter stays null until then.
        /// </summary>
        public void WriteToXmlFile(string elementName, string elementValue)
        {
            xmlTextWriter.WriteElementString(elementName, elementValue);
            xmlTextWriter.Flush();
        }

        #endregion
    }
}
