/*
 * Defines the registration groups table with Class_Group_ID, name and code, plus two lecturer
 * columns, Lecturer1 and Lecturer2. The key column shares the Class_Group_ID name with the classes
 * table.
 */
namespace MISExtractor.Groups
{
	public abstract class MISReg : Group
	{
		protected const string REGISTRATION_REFERENCE = "Class_Group_ID";
		protected const string CLASS_NAME = "Class_Group_Name";
		protected const string CLASS_CODE = "Class_Group_Code";
		protected const string TEACHER_REFERENCE_ONE = "Lecturer1";
		protected const string TEACHER_REFERENCE_TWO = "Lecturer2";
		
		public MISReg()
		: base("DtReg", "Registration Groups")
		{
			groupTable.Columns.Add(REGISTRATION_REFERENCE);
			groupTable.Columns.Add(CLASS_NAME);
			groupTable.Columns.Add(CLASS_CODE);
			groupTable.Columns.Add(TEACHER_REFERENCE_ONE);
			groupTable.Columns.Add(TEACHER_REFERENCE_TWO);	
		}
	}
}
