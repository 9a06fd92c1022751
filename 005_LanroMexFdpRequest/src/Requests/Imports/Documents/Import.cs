/*
 * Sends a document import as a POST to "imports.documents.import", building the parameter set by
 * hand from the data's Document and File members rather than leaving it to the base class.
 */
using System;
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Imports.Documents
{
    public class Import : Api.Request.Requests.Base<Objects.Imports.Documents.Import>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.POST; } }
        public override string FrogMethod { get { return "imports.documents.import"; } }

        public override Parameters GenerateParameters()
        {
            var p = new Parameters();

            p.AddParameter(new Parameter("external_id", this.Data.Document.ExternalId));
            p.AddParameter(new Parameter("name", this.Data.Document.Name));
            p.AddParameter(new Parameter("description", this.Data.Document.Description));
            p.AddParameter(new Parameter("category_name", this.Data.Document.CategoryName));
            p.AddParameter(new Parameter("user_uuid", this.Data.Document.UserUuid));
            p.AddParameter(new Parameter("file_type", this.Data.Document.Type));
            // Seconds since 1970-01-01 with no time-zone conversion: e.g. 2020-01-01 00:00:00
            // gives 1577836800, dates before 1970 give negative values, and any fractional seconds
            // stay in the double and its string.
            TimeSpan t = this.Data.Document.ExternalCreatedDate - new DateTime(1970, 1, 1, 0, 0, 0);
            double secondsSinceEpoch = t.TotalSeconds;
            p.AddParameter(new Parameter("creation_date", secondsSinceEpoch.ToString()));

            // The upload is named with the document's Name, while the mime type and local path
            // come from Data.File.
            p.AddParameter(new FileParameter("file", this.Data.Document.Name, this.Data.File.Mime, this.Data.File.Path));

            return p;
        }
    }
}
