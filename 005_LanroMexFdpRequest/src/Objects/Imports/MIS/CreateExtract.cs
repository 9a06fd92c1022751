/*
 * Request data to open an MIS extract: the school GUID, a three-part version, SSL and manual-run
 * flags, the MIS name, and the sending machine's name and IP.
 */
using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Imports.MIS
{
    public class CreateExtract : Base
    {
        public string SchoolGuid { get; set; }
        public int VersionMajor { get; set; }
        public int VersionMinor { get; set; }
        public int VersionBuild { get; set; }
        public bool SSL { get; set; }
        public string MIS { get; set; }
        public string MachineName { get; set; }
        public string MachineIP { get; set; }
        public bool IsManual { get; set; }
    }
}
