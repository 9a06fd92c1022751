/*
 * Creates the gradesets table with ID first, then name, description and supplier; the ID column is
 * added first although it is declared third.
 */
namespace MISExtractor.Groups
{
	public abstract class MISGradesets : Group
	{
		protected const string GRADESET_NAME = "Name";
		protected const string DESCRIPTION = "Description";
		protected const string GRADESETS_REFERENCE = "ID";
		protected const string SUPPLIER = "Supplier";

		public MISGradesets()
		: base("DtGradesets", "Gradesets")
		{
			groupTable.Columns.Add(GRADESETS_REFERENCE);
			groupTable.Columns.Add(GRADESET_NAME);
			groupTable.Columns.Add(DESCRIPTION);
			groupTable.Columns.Add(SUPPLIER);
		}
	}
}
