/*
 * Declares the thirteen-column behaviour table, keyed by StudentID and BehaviourID. It holds
 * incident details, a StaffID link and a Positive column, and subclasses populate it.
 */
namespace MISExtractor.Groups
{
	public abstract class MISBehaviour : Group
	{
		protected const string PUPIL_REFERENCE = "StudentID";
		protected const string BEHAVIOUR_REFERENCE = "BehaviourID";
		protected const string TYPE = "Type";
		protected const string LOCATION = "Location";
		protected const string DATE = "Date";
		protected const string TIME = "Time";
		protected const string DESCRIPTION = "Description";
		protected const string OUTCOME = "Outcome";
		protected const string STATUS = "Status";
		protected const string POINTS = "Points";
		protected const string STAFF_REFERENCE = "StaffID";
		protected const string ACTIVITY = "Activity";
		protected const string POSITIVE = "Positive";

		public MISBehaviour()
		: base("DtBehaviour", "Behaviour")
		{
			// Columns are created in the order the constants are declared, so the declaration list
			// reads as the table layout.
			groupTable.Columns.Add(PUPIL_REFERENCE);
			groupTable.Columns.Add(BEHAVIOUR_REFERENCE);
			groupTable.Columns.Add(TYPE);
			groupTable.Columns.Add(LOCATION);
			groupTable.Columns.Add(DATE);
			groupTable.Columns.Add(TIME);
			groupTable.Columns.Add(DESCRIPTION);
			groupTable.Columns.Add(OUTCOME);
			groupTable.Columns.Add(STATUS);
			groupTable.Columns.Add(POINTS);
			groupTable.Columns.Add(STAFF_REFERENCE);
			groupTable.Columns.Add(ACTIVITY);
			groupTable.Columns.Add(POSITIVE);
		}
	}
}
