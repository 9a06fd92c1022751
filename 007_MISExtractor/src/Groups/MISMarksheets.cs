/*
 * Sets up the marksheets table, DtMarksheets shown as Marksheets, with Id, Group_Id, Template_id
 * and Name as text columns, written in that order.
 */
namespace MISExtractor.Groups
{
    public abstract class MISMarksheets : Group
    {
        protected const string MARKSHEET_ID = "Id";
        protected const string GROUP_ID = "Group_Id";
        protected const string TEMPLATE_ID = "Template_id";
        protected const string MARKSHEET_NAME = "Name";

        public MISMarksheets()
            : base("DtMarksheets", "Marksheets")
        {
            this.groupTable.Columns.Add(MARKSHEET_ID);
            this.groupTable.Columns.Add(GROUP_ID);
            this.groupTable.Columns.Add(TEMPLATE_ID);
            this.groupTable.Columns.Add(MARKSHEET_NAME);
        }
    }
}
