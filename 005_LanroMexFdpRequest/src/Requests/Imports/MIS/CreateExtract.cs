/*
 * Opens an MIS extract with a POST to "mis.createExtract", sending the school guid, three version
 * parts, the SSL setting, the MIS value, the machine name and IP, and a manual flag.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Imports.MIS
{
    public class CreateExtract : Api.Request.Requests.Base<Objects.Imports.MIS.CreateExtract>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.POST; } }
        public override string FrogMethod { get { return "mis.createExtract"; } }

        public override Parameters GenerateParameters()
        {
            var p = new Parameters();

            p.AddParameter(new Parameter("school_guid", this.Data.SchoolGuid));
            p.AddParameter(new Parameter("version_major", this.Data.VersionMajor));
            p.AddParameter(new Parameter("version_minor", this.Data.VersionMinor));
            p.AddParameter(new Parameter("version_build", this.Data.VersionBuild));
            // The SSL property is sent under the name "use_ssl".
            p.AddParameter(new Parameter("use_ssl", this.Data.SSL));
            p.AddParameter(new Parameter("mis", this.Data.MIS));
            p.AddParameter(new Parameter("machine_name", this.Data.MachineName));
            p.AddParameter(new Parameter("machine_ip", this.Data.MachineIP));
            // IsManual is turned into its string form before it is added, while every other value
            // here goes to Parameter unconverted.
            p.AddParameter(new Parameter("is_manual", this.Data.IsManual.ToString()));

            return p;
        }
    }
}
