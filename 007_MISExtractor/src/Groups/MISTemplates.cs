/*
 * Sets up the templates table, DtTemplates shown as Templates, with six text columns from Id to
 * Module. Its Group_Id column has the same name as the marksheets table's.
 */
namespace MISExtractor.Groups
{
    public abstract class MISTemplates : Group
    {
        protected const string TEMPLATE_ID = "Id";
        protected const string TEMPLATE_NAME = "Name";
        protected const string TEMPLATE_DESCRIPTION = "Description";
        protected const string GROUP_ID = "Group_Id";
        protected const string SUBJECT_ID = "Subject_Id";
        protected const string TEMPLATE_MODULE = "Module";

        public MISTemplates()
            : base("DtTemplates", "Templates")
        {
            this.groupTable.Columns.Add(TEMPLATE_ID);
            this.groupTable.Columns.Add(TEMPLATE_NAME);
            this.groupTable.Columns.Add(TEMPLATE_DESCRIPTION);
            this.groupTable.Columns.Add(GROUP_ID);
            this.groupTable.Columns.Add(SUBJECT_ID);
            this.groupTable.Columns.Add(TEMPLATE_MODULE);
        }
    }
}
