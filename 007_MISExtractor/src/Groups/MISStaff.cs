/*
 * Defines the staff table labelled Non-Teaching Staff, keyed by a column named Ref, with a
 * Person_Id link, names, chosen names, staff code and title.
 */
namespace MISExtractor.Groups
{
	public abstract class MISStaff : Group
	{
		protected const string STAFF_REFERENCE = "Ref";
		protected const string PERSON_REFERENCE = "Person_Id";
		protected const string FORENAME = "Forename";
		protected const string SURNAME = "Surname";
		/// <summary>
		/// Chosen names are stored as ChosenForename and ChosenSurname, the same column names the
		/// teachers table uses.
		/// </summary>
		protected const string CHOSEN_FORENAME = "ChosenForename";
		protected const string CHOSEN_SURNAME = "ChosenSurname";
		protected const string STAFF_CODE = "StaffCode";
		protected const string TITLE = "Title";		
		
		public MISStaff()
		: base("DtStaff", "Non-Teaching Staff")
		{
			groupTable.Columns.Add(STAFF_REFERENCE);
			groupTable.Columns.Add(PERSON_REFERENCE);
			groupTable.Columns.Add(FORENAME);
			groupTable.Columns.Add(SURNAME);
			groupTable.Columns.Add(CHOSEN_FORENAME);
			groupTable.Columns.Add(CHOSEN_SURNAME);
			groupTable.Columns.Add(STAFF_CODE);
			groupTable.Columns.Add(TITLE);	
		}
	}
}
