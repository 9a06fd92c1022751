/*
 * Lays out the lesson codes table with ID and Type first; Description is added before Positive and
 * Mark, so column order differs from the constant order.
 */
namespace MISExtractor.Groups
{
	public abstract class MISLessonCodes : Group
	{
		protected const string LESSON_CODE_REFERENCE = "ID";
		protected const string TYPE = "Type";
		protected const string POSITIVE = "Positive";
		protected const string MARK = "Mark";	
		protected const string DESCRIPTION = "Description";

		public MISLessonCodes()
		: base("DtLessonCodes", "Lesson Codes")
		{
			groupTable.Columns.Add(LESSON_CODE_REFERENCE);
			groupTable.Columns.Add(TYPE);
			groupTable.Columns.Add(DESCRIPTION);
			groupTable.Columns.Add(POSITIVE);
			groupTable.Columns.Add(MARK);
		}
	}
}
