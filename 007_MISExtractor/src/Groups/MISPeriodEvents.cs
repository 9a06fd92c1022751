/*
 * Defines the period events table with Period_ID, name and Period_Order, plus a Day_ID column
 * named the same as the timetable days key.
 */
namespace MISExtractor.Groups
{
	public abstract class MISPeriodEvents : Group
	{
		protected const string PERIOD_REFERENCE = "Period_ID";
		protected const string PERIOD_NAME = "Period_Name";
		protected const string ORDER = "Period_Order";
		protected const string DAY_REFERENCE = "Day_ID";
		
		public MISPeriodEvents()
		: base("DtPeriodEvents", "Period Events")
		{
			groupTable.Columns.Add(PERIOD_REFERENCE);
			groupTable.Columns.Add(PERIOD_NAME);
			groupTable.Columns.Add(ORDER);
			groupTable.Columns.Add(DAY_REFERENCE);
		}
	}
}
