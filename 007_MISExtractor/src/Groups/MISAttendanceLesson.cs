/*
 * Fixes the five columns of the lesson attendance table and leaves loading to subclasses, which
 * must implement both abstract run methods.
 */
namespace MISExtractor.Groups
{
	public abstract class MISAttendanceLesson : Group
	{
		public abstract void RunLiveUpdater();
		public abstract void RunLive(System.DateTime from, System.DateTime to);

		protected const string REFERENCE = "ID";
		protected const string PUPIL_REFERENCE = "StudentID";
		protected const string PERIOD_INSTANCE_REF = "PeriodInstanceID";
		protected const string PERIOD_REF = "PeriodID";
		protected const string MARK = "Mark";
		
		public MISAttendanceLesson()
		: base("DtAttendanceLessons", "Attendance Lessons")
		{
			// Columns are added with StudentID before ID, which is not the order the constants are
			// declared in.
			groupTable.Columns.Add(PUPIL_REFERENCE);
			groupTable.Columns.Add(REFERENCE);
			groupTable.Columns.Add(PERIOD_INSTANCE_REF);
			groupTable.Columns.Add(PERIOD_REF);
			groupTable.Columns.Add(MARK);
		}
	}
}
