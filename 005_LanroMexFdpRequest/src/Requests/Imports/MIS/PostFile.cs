/*
 * Uploads a single file with a POST to "mis.postfile"; unlike PostFastFile it sends no extract
 * uuid or file type.
 */
using System;
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Imports.MIS
{
    public class PostFile : Api.Request.Requests.Base<Objects.Imports.MIS.PostFile>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.POST; } }
        public override string FrogMethod { get { return "mis.postfile"; } }

        public override Parameters GenerateParameters()
        {
            var p = new Parameters();

            // A new GUID plus .xml names the upload on each call, under the field "files[]".
            p.AddParameter(new FileParameter("files[]", Guid.NewGuid().ToString() + ".xml", this.Data.File.Mime, this.Data.File.Path));

            return p;
        }
    }
}
