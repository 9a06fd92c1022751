/*
 * Sets up the sessions table, DtSessions shown as Sessions, with six text columns in the order ID,
 * Description, Name, Status, From, To.
 */
namespace MISExtractor.Groups
{
    public abstract class MISSession : Group
    {
        protected const string SESSION_ID = "ID";
        protected const string SESSION_DESCRIPTION = "Description";
        protected const string SESSION_NAME = "Name";
        protected const string SESSION_STATUS = "Status";
        protected const string SESSION_FROM = "From";
        protected const string SESSION_TO = "To";

        public MISSession()
            : base("DtSessions", "Sessions")
        {
            this.groupTable.Columns.Add(SESSION_ID);
            this.groupTable.Columns.Add(SESSION_DESCRIPTION);
            this.groupTable.Columns.Add(SESSION_NAME);
            this.groupTable.Columns.Add(SESSION_STATUS);
            this.groupTable.Columns.Add(SESSION_FROM);
            this.groupTable.Columns.Add(SESSION_TO);
        }
    }
}
