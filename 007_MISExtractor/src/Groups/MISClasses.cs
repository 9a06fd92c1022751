/*
 * Lays out the classes table with eight columns: the Class_Group_ID key, name, subject code, title
 * and ID, a lecturer link, and start and end dates.
 */
namespace MISExtractor.Groups
{
	public abstract class MISClasses: Group
	{
		protected const string CLASS_REFERENCE = "Class_Group_ID";
		protected const string CLASS_NAME = "Class_Group_Name";
		protected const string SUBJECT_CODE = "Subject_Code";
		protected const string START_DATE = "Start_Date";
		protected const string END_DATE = "End_Date";
		/// <summary>
		/// The constant is called TEACHER_REFERENCE, but the column itself is named Lecturer_ID.
		/// </summary>
		protected const string TEACHER_REFERENCE = "Lecturer_ID";
		protected const string SUBJECT_TITLE = "Subject_Title";
		protected const string SUBJECT_REFERENCE = "Subject_ID";
		
		public MISClasses()
		: base("DtClass", "Classes")
		
		{
			groupTable.Columns.Add(CLASS_REFERENCE);
			groupTable.Columns.Add(CLASS_NAME);
			groupTable.Columns.Add(SUBJECT_CODE);
			groupTable.Columns.Add(START_DATE);
			groupTable.Columns.Add(END_DATE);
			groupTable.Columns.Add(TEACHER_REFERENCE);
			groupTable.Columns.Add(SUBJECT_TITLE);
			groupTable.Columns.Add(SUBJECT_REFERENCE);
		}
	}
}
