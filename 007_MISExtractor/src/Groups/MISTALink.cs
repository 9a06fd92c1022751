/*
 * Sets up the two-column table DtTALink, holding TemplateId and AspectId pairs as text.
 */
namespace MISExtractor.Groups
{
    public abstract class MISTALink : Group
    {
        protected const string TEMPLATE_ID = "TemplateId";
        protected const string ASPECT_ID = "AspectId";

        public MISTALink()
            : base("DtTALink", "Templates - Aspects Link")
        {
            this.groupTable.Columns.Add(TEMPLATE_ID);
            this.groupTable.Columns.Add(ASPECT_ID);
        }
    }
}
