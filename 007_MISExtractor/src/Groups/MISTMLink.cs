/*
 * Sets up the two-column table DtTMLink, holding TemplateId and MarksheetId pairs as text.
 */
namespace MISExtractor.Groups
{
    public abstract class MISTMLink : Group
    {
        protected const string TEMPLATE_ID = "TemplateId";
        protected const string MARKSHEET_ID = "MarksheetId";

        public MISTMLink()
            : base("DtTMLink", "Templates - Marksheets Link")
        {
            this.groupTable.Columns.Add(TEMPLATE_ID);
            this.groupTable.Columns.Add(MARKSHEET_ID);
        }
    }
}
