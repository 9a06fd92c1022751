/*
 * Sets up the SEN needs table, DtSenNeeds shown as SEN Needs, with six text columns.
 * PUPIL_REFERENCE's column is named StudentId, so that is the element name in the XML.
 */
namespace MISExtractor.Groups
{
    public abstract class MISSenNeeds : Group
    {
        protected const string NEED_REFERENCE = "Ref";
        protected const string PUPIL_REFERENCE = "StudentId";
        protected const string NEED_TYPE = "Type";
        protected const string NEED_TYPE_CODE = "TypeCode";
        protected const string RANKING = "Ranking";
        protected const string DESCRIPTION = "Description";

        public MISSenNeeds()
            : base("DtSenNeeds", "SEN Needs")
        {
            this.groupTable.Columns.Add(NEED_REFERENCE);
            this.groupTable.Columns.Add(PUPIL_REFERENCE);
            this.groupTable.Columns.Add(NEED_TYPE);
            this.groupTable.Columns.Add(NEED_TYPE_CODE);
            this.groupTable.Columns.Add(RANKING);
            this.groupTable.Columns.Add(DESCRIPTION);
        }
    }
}
