/*
 * Sets up the registration attendance table with StudentID, Date, AMPM, Mark and ID columns, and
 * makes subclasses fill it for a from and to date range through RunLive.
 */
namespace MISExtractor.Groups
{
	public abstract class MISAttendanceReg : Group
	{
		public abstract void RunLive(System.DateTime from, System.DateTime to);

		protected const string REFERENCE = "ID";
		protected const string PUPIL_REFERENCE = "StudentID";
		protected const string REG_DATE = "Date";
		protected const string AMPM = "AMPM";
		protected const string MARK = "Mark";

		public MISAttendanceReg()
		: base("DtAttendanceReg", "Attendance Registration")
		{
			groupTable.Columns.Add(PUPIL_REFERENCE);
			groupTable.Columns.Add(REG_DATE);
			groupTable.Columns.Add(AMPM);
			groupTable.Columns.Add(MARK);
			groupTable.Columns.Add(REFERENCE);
		}

		public void Test()
		{
		}
	}
}
