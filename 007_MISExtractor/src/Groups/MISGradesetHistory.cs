/*
 * Defines the gradeset history table, whose key constant GRADESET_HISTORY_REFERENCE maps to a
 * column named ID, alongside GradesetID and start and end dates.
 */
namespace MISExtractor.Groups
{
	public abstract class MISGradesetHistory : Group
	{
		protected const string GRADESET_REFERENCE = "GradesetID";
		protected const string GRADESET_HISTORY_REFERENCE = "ID";
		protected const string START_DATE = "StartDate";
		protected const string END_DATE = "EndDate";

		public MISGradesetHistory()
		: base("DtGradesetHistory", "GradesetHistory")
		{
			groupTable.Columns.Add(GRADESET_REFERENCE);
			groupTable.Columns.Add(GRADESET_HISTORY_REFERENCE);
			groupTable.Columns.Add(START_DATE);
			groupTable.Columns.Add(END_DATE);
		}
	}
}
