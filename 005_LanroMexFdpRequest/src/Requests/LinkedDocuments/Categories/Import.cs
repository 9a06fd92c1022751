/*
 * Creates a linked-document category by its name with an HTTP POST on
 * "linkeddocumentcategories.import".
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.LinkedDocuments.Categories
{
    public class Import : Api.Request.Requests.Base<Objects.LinkedDocuments.Categories.Import>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.POST; } }
        public override string FrogMethod { get { return "linkeddocumentcategories.import"; } }

        /// <summary>
        /// Builds the parameters by hand, sending only the name taken from the data object.
        /// </summary>
        public override Parameters GenerateParameters()
        {
            var p = new Parameters();

            p.AddParameter(new Parameter("name", this.Data.Name));

            return p;
        }
    }
}
