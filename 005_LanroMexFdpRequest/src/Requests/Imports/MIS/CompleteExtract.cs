/*
 * Reports the end of an MIS extract by POSTing its uuid, a success value and a message to
 * "mis.completeExtract", with the parameters built by hand.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Imports.MIS
{
    public class CompleteExtract : Api.Request.Requests.Base<Objects.Imports.MIS.CompleteExtract>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.POST; } }
        public override string FrogMethod { get { return "mis.completeExtract"; } }

        public override Parameters GenerateParameters()
        {
            var p = new Parameters();

            p.AddParameter(new Parameter("extract_uuid", this.Data.ExtractUuid));
            // Success is passed to Parameter as it is, with no explicit conversion to a string
            // first.
            p.AddParameter(new Parameter("success", this.Data.Success));
            p.AddParameter(new Parameter("message", this.Data.Message));

            return p;
        }
    }
}
