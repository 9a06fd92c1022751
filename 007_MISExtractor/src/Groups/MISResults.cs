/*
 * Sets up the results table, DtResults shown as Results, with five text columns written in the
 * order Id, Value, Date, StudentId, AspectId.
 */
namespace MISExtractor.Groups
{
    public abstract class MISResults : Group
    {
        protected const string RESULT_ID = "Id";
        protected const string RESULT_VALUE = "Value";
        protected const string RESULT_DATE = "Date";
        protected const string STUDENT_ID = "StudentId";
        protected const string ASPECT_ID = "AspectId";

        public MISResults()
            : base("DtResults", "Results")
        {
            this.groupTable.Columns.Add(RESULT_ID);
            this.groupTable.Columns.Add(RESULT_VALUE);
            this.groupTable.Columns.Add(RESULT_DATE);
            this.groupTable.Columns.Add(STUDENT_ID);
            this.groupTable.Columns.Add(ASPECT_ID);
        }
    }
}
