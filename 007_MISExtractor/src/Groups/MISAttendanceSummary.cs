/*
 * Builds the attendance summary table from a StudentID key followed by seven attendance category
 * columns, Present through ApprovedEdActivity. It declares no run method of its own, so filling
 * rows is left to subclasses.
 */
namespace MISExtractor.Groups
{
	public abstract class MISAttendanceSummary : Group
	{
		protected const string PUPIL_REFERENCE = "StudentID";
		protected const string PRESENT = "Present";
		protected const string AUTHORISED = "Authorised";
		protected const string UNAUTHORISED = "UnAuthorised";
		protected const string UNEXPLAINED = "UnExplained";
		protected const string LATEBEFORE = "LateBefore";
		protected const string LATEAFTER = "LateAfter";
		/// <summary>
		/// The constant is named AEA, but the column it creates is ApprovedEdActivity.
		/// </summary>
		protected const string AEA = "ApprovedEdActivity";

		public MISAttendanceSummary()
		: base("DtAttendance", "Attendance Summary")
		{	
				groupTable.Columns.Add(PUPIL_REFERENCE);
				groupTable.Columns.Add(PRESENT);
				groupTable.Columns.Add(AUTHORISED);
				groupTable.Columns.Add(UNAUTHORISED);
				groupTable.Columns.Add(UNEXPLAINED);
				groupTable.Columns.Add(LATEBEFORE);
				groupTable.Columns.Add(LATEAFTER);
				groupTable.Columns.Add(AEA);
		}
	}
}
