/*
 * Defines a three-column table holding the LEA code, school code and school name, to be filled by
 * a subclass.
 */
namespace MISExtractor.Groups
{
	public abstract class MISInfo : Group
	{		
		protected const string LEA_CODE = "LEA_Code";
		protected const string SCHOOL_CODE = "School_Code";
		protected const string SCHOOL_NAME = "School_Name";

		public MISInfo()
		: base("DtInfo", "SIMS Information")
		{
			groupTable.Columns.Add(LEA_CODE);
			groupTable.Columns.Add(SCHOOL_CODE);
			groupTable.Columns.Add(SCHOOL_NAME);
		}
	}
}
