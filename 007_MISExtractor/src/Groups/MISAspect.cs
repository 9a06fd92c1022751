/*
 * Sets up the aspects table, DtAspects shown as Aspects, with eight text columns. DataType is
 * added before ColumnName, so that is their order in each row's XML even though the constants are
 * declared the other way round.
 */
using WelsaNo;

namespace MISExtractor.Groups
{
    public abstract class MISAspect : Group
    {
        protected const string ASPECT_ID = "ID";
        protected const string GRADESET_ID = "GradesetId";
        protected const string ASPECT_NAME = "AspectName";
        protected const string COLUMN_NAME = "ColumnName";
        protected const string DATA_TYPE = "DataType";
        protected const string MIN = "Min";
        protected const string MAX = "Max";
        protected const string ASPECT_DESCRIPTION = "Description";

        public MISAspect()
            : base("DtAspects", "Aspects")
        {
            this.groupTable.Columns.Add(ASPECT_ID);
            this.groupTable.Columns.Add(GRADESET_ID);
            this.groupTable.Columns.Add(ASPECT_NAME);
            this.groupTable.Columns.Add(DATA_TYPE);
            this.groupTable.Columns.Add(COLUMN_NAME);
            this.groupTable.Columns.Add(MIN);
            this.groupTable.Columns.Add(MAX);
            this.groupTable.Columns.Add(ASPECT_DESCRIPTION);
        }
    }
}
