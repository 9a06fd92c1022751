/*
 * Sets out the grades table of ID, description, grade, value and order, plus a GradesetHistoryID
 * column, while MISGradesetHistory names its own key column just ID.
 */
namespace MISExtractor.Groups
{
	public abstract class MISGrades : Group
	{
		protected const string REFERENCE = "ID";
		protected const string DESCRIPTION = "Description";
		protected const string GRADESET_HISTORY_REFERENCE = "GradesetHistoryID";
		protected const string GRADE = "Grade";
		protected const string VALUE = "Value";
		protected const string ORDER = "Order";

		public MISGrades()
		: base("DtGrades", "Grades")
		{
			groupTable.Columns.Add(REFERENCE);
			groupTable.Columns.Add(DESCRIPTION);
			groupTable.Columns.Add(GRADESET_HISTORY_REFERENCE);
			groupTable.Columns.Add(GRADE);
			groupTable.Columns.Add(VALUE);
			groupTable.Columns.Add(ORDER);
		}
	}
}
