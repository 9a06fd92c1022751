/*
 * Defines the class members table, linking a BaseGroupID to a pupil reference named Ref, with
 * Start and End columns.
 */
namespace MISExtractor.Groups
{
	public abstract class MISMembers : Group
	{
		protected const string CLASS_REFERENCE = "BaseGroupID";
		protected const string PUPIL_REFERENCE = "Ref";
		protected const string START_DATE = "Start";
		protected const string END_DATE = "End";	
		
		public MISMembers()
		: base("DtMembers", "Class Members")
		{
			groupTable.Columns.Add(CLASS_REFERENCE);
			groupTable.Columns.Add(PUPIL_REFERENCE);
			groupTable.Columns.Add(START_DATE);
			groupTable.Columns.Add(END_DATE);
		}
	}
}
