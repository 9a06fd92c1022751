/*
 * Defines the timetable models table: an ID key, the model name, and StartDate and EndDate
 * columns, all populated by a subclass.
 */
namespace MISExtractor.Groups
{
	public abstract class MISTimetableModels : Group
	{
		protected const string TIMETABLE_MODEL_REFERENCE = "ID";
		protected const string MODEL_NAME = "Name";
		protected const string START_DATE = "StartDate";
		protected const string END_DATE = "EndDate";

		public MISTimetableModels()
		: base("DtTimetableModels", "Timetable Models")
		{
			groupTable.Columns.Add(TIMETABLE_MODEL_REFERENCE);
			groupTable.Columns.Add(MODEL_NAME);
			groupTable.Columns.Add(START_DATE);
			groupTable.Columns.Add(END_DATE);
		}
	}
}
