/*
 * Sets out the teaching staff table with ten columns: the Ref key, staff code, title, names,
 * gender, date of birth and a PersonID link, filled by subclasses.
 */
namespace MISExtractor.Groups
{
	public abstract class MISTeachers : Group
	{
		protected const string TEACHER_REFERENCE = "Ref";
		protected const string STAFF_CODE = "StaffCode";
		protected const string TITLE = "Title";
		protected const string FORENAME = "Forename";	
		protected const string CHOSEN_NAME = "ChosenForename";
		protected const string SURNAME = "Surname";		
		protected const string CHOSEN_SURNAME = "ChosenSurname";
		protected const string GENDER = "Gender";
		protected const string DATE_OF_BIRTH = "DOB";		
		protected const string PERSON_REFERENCE = "PersonID";
		
		public MISTeachers()
		: base("DtTeachers", "Teaching Staff")
		{
			groupTable.Columns.Add(TEACHER_REFERENCE);
			groupTable.Columns.Add(STAFF_CODE);
			groupTable.Columns.Add(TITLE);
			groupTable.Columns.Add(FORENAME);
			groupTable.Columns.Add(CHOSEN_NAME);
			groupTable.Columns.Add(SURNAME);
			groupTable.Columns.Add(GENDER);
			groupTable.Columns.Add(DATE_OF_BIRTH);
			groupTable.Columns.Add(PERSON_REFERENCE);
			// ChosenSurname is added last even though it is declared between Surname and Gender,
			// so it becomes the tenth column.
			groupTable.Columns.Add(CHOSEN_SURNAME);
		}
	}
}
