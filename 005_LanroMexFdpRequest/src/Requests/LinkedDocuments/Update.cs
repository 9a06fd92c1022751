/*
 * Sends the same fields as the linked-document Import, built from that same Import data type, but
 * to the method "linkeddocuments.update" over POST.
 */
using System;
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.LinkedDocuments
{
    public class Update : Api.Request.Requests.Base<Objects.LinkedDocuments.Import>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.POST; } }
        public override string FrogMethod { get { return "linkeddocuments.update"; } }

        public override Parameters GenerateParameters()
        {
            var p = new Parameters();

            // A fresh GUID name ending in .pdf is made on each call, under the field "files[]".
            p.AddParameter(new FileParameter("files[]", Guid.NewGuid().ToString() + ".pdf", this.Data.File.Mime, this.Data.File.Path));
            p.AddParameter(new Parameter("name", this.Data.Name));
            p.AddParameter(new Parameter("description", this.Data.Description));
            p.AddParameter(new Parameter("external_id", this.Data.ExternalId));
            p.AddParameter(new Parameter("user_uuid", this.Data.UserUuid));
            p.AddParameter(new Parameter("category_uuid", this.Data.CategoryUuid));
            // Only the date part is sent: e.g. 5 March 2021 at 14:30 becomes "2021-03-05",
            // dropping the time of day.
            p.AddParameter(new Parameter("date_created_external", this.Data.DateCreatedExternal.ToString("yyyy-MM-dd")));

            return p;
        }
    }
}
