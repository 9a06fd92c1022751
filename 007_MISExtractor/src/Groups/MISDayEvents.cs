/*
 * Defines the timetable days table: a Day_ID key, a day name, an ordering column and a TimetableId
 * link, all filled in by subclasses.
 */
namespace MISExtractor.Groups
{
	public abstract class MISDayEvents : Group
	{
		protected const string DAY_REFERENCE = "Day_ID";
		protected const string DAY_NAME = "Day_Name";
		protected const string DAY_ORDER = "Day_Order";
		protected const string DAY_TIMETABLEREF = "TimetableId";

		public MISDayEvents()
		: base("DtDayEvents", "Timetable Days")
		{
			groupTable.Columns.Add(DAY_REFERENCE);
			groupTable.Columns.Add(DAY_NAME);
			groupTable.Columns.Add(DAY_ORDER);
			groupTable.Columns.Add(DAY_TIMETABLEREF);
		}
	}
}
