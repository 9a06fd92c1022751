/*
 * Describes the class period table, whose rows tie a Class_Period_ID to a base group, a period, a
 * teacher and a room, with start and end dates. Its column names use underscores, unlike the
 * CamelCase names in the attendance tables.
 */
namespace MISExtractor.Groups
{
	public abstract class MISClassPeriod: Group
	{
		protected const string CLASS_PERIOD_REFERENCE = "Class_Period_ID";
		protected const string GROUP_REFERENCE = "BaseGroup_ID";
		protected const string PERIOD_REFERENCE = "Period_ID";
		protected const string TEACHER_REFERENCE = "Teacher_ID";
		protected const string ROOM_REFERENCE = "Room_ID";
		protected const string START_DATE = "Start_Date";
		protected const string END_DATE = "End_Date";
		
		public MISClassPeriod()
		: base("DtClassPeriod", "Class Periods")
		{
			groupTable.Columns.Add(CLASS_PERIOD_REFERENCE);
			groupTable.Columns.Add(GROUP_REFERENCE);
			groupTable.Columns.Add(PERIOD_REFERENCE);
			groupTable.Columns.Add(TEACHER_REFERENCE);
			groupTable.Columns.Add(ROOM_REFERENCE);
			groupTable.Columns.Add(START_DATE);
			groupTable.Columns.Add(END_DATE);
		}
	}
}
