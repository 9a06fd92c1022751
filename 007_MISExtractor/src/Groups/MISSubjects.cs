/*
 * Defines the subjects table with three columns, ID, Title and Code, left for subclasses to fill.
 */
namespace MISExtractor.Groups
{
	public abstract class MISSubjects : Group
	{
		protected const string REFERENCE = "ID";
		protected const string TITLE = "Title";
		protected const string CODE = "Code";

		public MISSubjects()
		: base("DtSubjects", "Subjects")
		{
			groupTable.Columns.Add(REFERENCE);
			groupTable.Columns.Add(TITLE);
			groupTable.Columns.Add(CODE);
		}
	}
}
