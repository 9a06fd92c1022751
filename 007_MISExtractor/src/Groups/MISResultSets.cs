/*
 * Sets up the result sets table, DtResultSets shown as Result Sets, with Id, Name and Module as
 * text columns.
 */
namespace MISExtractor.Groups
{
    public abstract class MISResultSets : Group
    {
        protected const string RESULTSET_ID = "Id";
        protected const string RESULTSET_NAME = "Name";
        protected const string RESULTSET_MODULE = "Module";

        public MISResultSets()
            : base("DtResultSets", "Result Sets")
        {
            this.groupTable.Columns.Add(RESULTSET_ID);
            this.groupTable.Columns.Add(RESULTSET_NAME);
            this.groupTable.Columns.Add(RESULTSET_MODULE);
        }
    }
}
