/*
 * Uploads an extract file with a POST to "mis.postfastfile", sending it together with its extract
 * uuid and file type.
 */
using System;
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Imports.MIS
{
    public class PostFastFile : Api.Request.Requests.Base<Objects.Imports.MIS.PostFastFile>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.POST; } }
        public override string FrogMethod { get { return "mis.postfastfile"; } }

        public override Parameters GenerateParameters()
        {
            var p = new Parameters();

            // Each call makes a new random GUID name ending in .xml under the field "files[]", so
            // the sent file name is unrelated to the local path; mime type and path come from
            // Data.File.
            p.AddParameter(new FileParameter("files[]", Guid.NewGuid().ToString() + ".xml", this.Data.File.Mime, this.Data.File.Path));
            p.AddParameter(new Parameter("extract_uuid", this.Data.ExtractUuid));
            p.AddParameter(new Parameter("file_type", this.Data.FileType));

            return p;
        }
    }
}
