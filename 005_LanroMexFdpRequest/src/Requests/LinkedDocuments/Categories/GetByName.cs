/*
 * Looks up a linked-document category by its name with an HTTP GET on
 * "linkeddocumentcategories.getbyname".
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.LinkedDocuments.Categories
{
    public class GetByName : Api.Request.Requests.Base<Objects.LinkedDocuments.Categories.GetByName>
    {
        public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
        public override string FrogMethod { get { return "linkeddocumentcategories.getbyname"; } }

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
