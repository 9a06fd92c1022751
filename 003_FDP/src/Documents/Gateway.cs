/*
 * Builds document import requests and hands them to a Server or to a LanroMex.Fdp API server. The
 * Import overloads and ImportCheck turn a Document into named parameters, adding the user's Uuid,
 * a file type and a creation date in seconds since 1970-01-01, then call Server.Set with method
 * imports.documents.import. The two file-based Import overloads also attach an upload and append a
 * line to documents.log first. ImportNew fills a typed request object instead and checks the
 * returned status itself.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;
using FDP.OAuth;
using Krystalware.UploadHelper;
using LanroMex.Fdp;
using System.Text.RegularExpressions;

namespace FDP.Documents
{
    public class Gateway
    {
        private Server server;

        private Gateway(Server server)
        {
            this.server = server;
        }

        /// <summary>
        /// Shared by all callers: the Server passed on the first Instance call is kept, and later
        /// calls return that same Gateway whatever Server they pass.
        /// </summary>
        private static Gateway gateway;
        public static Gateway Instance(Server server)
        {
            if (gateway == null)
                gateway = new Gateway(server);

            return gateway;
        }

        public void Import(Document document, string filePath, bool ssl)
        {
            // Uses the document's own Name both as the uploaded file's name and for the file-type
            // lookup.
            Import(document, filePath, document.Name, ssl);
        }

        public string ImportNew(Document document, string filePath, string fileName, LanroMex.Fdp.Server api_server)
        {
            // Matches any character other than ASCII letters, digits, dot, space and hyphen, so a
            // description "Q&A: draft #2" is sent as "QA draft 2".
            Regex disallowed = new Regex("[^a-zA-Z0-9. -]");

            LanroMex.Fdp.Request.Requests.Imports.Documents.Import document_request = new LanroMex.Fdp.Request.Requests.Imports.Documents.Import();
            document_request.Data.Document.ExternalId = document.ExternalId;
            document_request.Data.Document.Name = fileName;
            document_request.Data.Document.Description = disallowed.Replace(document.Description, "");
            document_request.Data.Document.CategoryName = document.CategoryName;
            document_request.Data.Document.UserUuid = document.User.Uuid;
            // The type comes from fileName's extension through the registry lookup, while the MIME
            // sent with the file below is fixed to PDF whatever that extension is.
            document_request.Data.Document.Type = this.GetFileType(fileName);
            document_request.Data.Document.ExternalCreatedDate = document.LastModified;
            document_request.Data.File.Mime = "application/pdf";
            document_request.Data.File.Path = filePath;
            LanroMex.Fdp.Response.Responses.Import document_response = api_server.MakeRequest(document_request);

            //Check status
            if (document_response.Status.Code != 0)
                throw new Exception(document_response.Status.Message);

            // Reached only when the status code is 0, so the caller gets the success message text.
            return document_response.Status.Message;
        }

        public void Import(Document document, string filePath, string fileName, bool ssl)
        {

            List<Parameter> paramaters = new List<Parameter>();
            Parameter external_id = new Parameter("external_id", document.ExternalId);
            paramaters.Add(external_id);
            // Name and description are percent-encoded by ConvertToUTF8; the other values are sent
            // as they are.
            Parameter title = new Parameter("name", this.ConvertToUTF8(fileName));
            paramaters.Add(title);
            Parameter description = new Parameter("description", this.ConvertToUTF8(document.Description));
            paramaters.Add(description);
            Parameter category = new Parameter("category_name", document.CategoryName);
            paramaters.Add(category);
            Parameter user_uuid = new Parameter("user_uuid", document.User.Uuid);
            paramaters.Add(user_uuid);
            Parameter file_type = new Parameter("file_type", GetFileType(fileName));
            paramaters.Add(file_type);

            List<UploadFile> files = new List<UploadFile>();
            UploadFile file = new UploadFile(filePath, "file", "application/x-www-form-urlencoded");
            files.Add(file);

            // Seconds, fractions included, from 1970-01-01 to LastModified: 1970-01-02 12:00 gives
            // 129600, and a date before 1970 gives a negative value.
            TimeSpan span = document.LastModified - new DateTime(1970, 1, 1);
            double span_seconds = span.TotalSeconds;

            // Formatted with the invariant culture, so a fractional value keeps a dot.
            Parameter creation_date = new Parameter("creation_date", span_seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
            paramaters.Add(creation_date);

            // Appends a timestamped line to documents.log in the current working directory,
            // creating it if missing, before the upload is attempted, so a failed import is still
            // logged.
            using (TextWriter tw = new StreamWriter("documents.log", true))
            {
                tw.WriteLine(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + ": Importing File " + fileName);
            }

            // Uses the caller's ssl flag rather than the Server's default; Server.Set throws
            // FDPException on a nonzero status.
            server.Set("imports.documents.import", paramaters, files, ssl);
        }

        public void Import(Document document, System.IO.Stream file, string fileType, bool ssl)
        {
            List<Parameter> paramaters = new List<Parameter>();
            Parameter external_id = new Parameter("external_id", document.ExternalId);
            paramaters.Add(external_id);
            Parameter name = new Parameter("name", document.Name);
            paramaters.Add(name);
            Parameter description = new Parameter("description", document.Description);
            paramaters.Add(description);
            Parameter category = new Parameter("category_name", document.CategoryName);
            paramaters.Add(category);
            Parameter user_uuid = new Parameter("user_uuid", document.User.Uuid);
            paramaters.Add(user_uuid);
            // Unlike the path-based overload, the type is Document.FileType as given, and name and
            // description are not percent-encoded.
            Parameter file_type = new Parameter("file_type", document.FileType);
            paramaters.Add(file_type);

            List<UploadFile> files = new List<UploadFile>();
            // The stream is uploaded under the document's Name with fileType as its content type.
            UploadFile _file = new UploadFile(file, "file", document.Name, fileType);
            files.Add(_file);

            TimeSpan span = document.LastModified - new DateTime(1970, 1, 1);
            double span_seconds = span.TotalSeconds;

            Parameter creation_date = new Parameter("creation_date", span_seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
            paramaters.Add(creation_date);

            using (TextWriter tw = new StreamWriter("documents.log", true))
            {
                tw.WriteLine(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + ": Importing Document " + document.Name);
            }

            server.Set("imports.documents.import", paramaters, files, ssl);
        }

        public void ImportCheck(Document document)
        {
            // Passes document.Name as the path, so the name is resolved against the current
            // directory.
            ImportCheck(document, document.Name);
        }

        public void ImportCheck(Document document, string filePath)
        {
            FileInfo fileinfo = new FileInfo(filePath);
            List<Parameter> paramaters = new List<Parameter>();
            Parameter external_id = new Parameter("external_id", document.ExternalId);
            paramaters.Add(external_id);
            // FullName is the absolute path, so a relative "a.pdf" is sent as its full path,
            // percent-encoded with slashes and colon included.
            Parameter name = new Parameter("name", this.ConvertToUTF8(fileinfo.FullName));
            paramaters.Add(name);
            Parameter description = new Parameter("description", this.ConvertToUTF8(document.Description));
            paramaters.Add(description);
            Parameter category = new Parameter("category_name", document.CategoryName);
            paramaters.Add(category);
            Parameter user_uuid = new Parameter("user_uuid", document.User.Uuid);
            paramaters.Add(user_uuid);
            Parameter file_type = new Parameter("file_type", GetFileType(fileinfo.FullName));
            paramaters.Add(file_type);

            TimeSpan span = document.LastModified - new DateTime(1970, 1, 1);
            double span_seconds = span.TotalSeconds;

            Parameter creation_date = new Parameter("creation_date", span_seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
            paramaters.Add(creation_date);

            // No files are given, so Server.Set posts parameters only, over the Server's own ssl
            // setting.
            XmlDocument doc = server.Set("imports.documents.import", paramaters);

            XmlNode data = doc.DocumentElement.SelectSingleNode("data");
        }

        private Document Build(XmlNode data)
        {
            return new Document();
        }

        private string GetFileType(string fileName)
        {
            // Path.GetExtension keeps the leading dot, e.g. ".PDF", which is lowercased to match a
            // key name under HKEY_CLASSES_ROOT.
            return GetMimeType(Path.GetExtension(fileName));
        }



        private string GetMimeType(string extension)
        {
            string result = "application/unknown";

            Microsoft.Win32.RegistryKey classesRoot = Microsoft.Win32.Registry.ClassesRoot;
            // Reads the extension key's Content Type value; an unregistered extension or a key
            // without that value leaves application/unknown.
            Microsoft.Win32.RegistryKey extensionKey = classesRoot.OpenSubKey(extension.ToLower());

            if (extensionKey != null)
            {
                object content_type = extensionKey.GetValue("Content Type");
                if (content_type != null)
                    result = content_type.ToString();
                extensionKey.Close();
            }

            // The PDF MIME type is sent as simspdf instead; every other result passes through
            // unchanged.
            if (result == "application/pdf")
                result = "simspdf";

            return result;
        }
        /*
         * UTF8 the name/titles of documents
         */
        private string ConvertToUTF8(
    string text
    )
        {
            // Percent-encodes with Uri.EscapeDataString, non-ASCII characters as their UTF-8
            // bytes: "a b" becomes "a%20b" and "é" becomes "%C3%A9".
            return Uri.EscapeDataString(text);
        }

    }
}
