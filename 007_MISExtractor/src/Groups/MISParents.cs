/*
 * Sets up the fifteen-column parents table: the StudentID it belongs to, the parent's own ID and
 * ContactID, relationship, responsibility and court order details, names, email and phone columns,
 * and an AddressId link. Subclasses supply the rows.
 */
namespace MISExtractor.Groups
{
	public abstract class MISParents : Group
	{
		protected const string PUPIL_REFERENCE = "StudentID";
		/// <summary>
		/// The parent key column is named ID, while the pupil it refers to sits under StudentID;
		/// MISPupils names its own pupil key column Ref.
		/// </summary>
		protected const string PARENT_REFERENCE = "ID";
		protected const string CONTACT_REFERENCE = "ContactID";
		protected const string RELATIONSHIP = "Relationship";
		protected const string RESPONSIBILITY = "Responsibility";
		protected const string COURT_ORDER = "CourtOrder";		
		protected const string TITLE = "Title";
		protected const string SURNAME = "Surname";
		protected const string FORENAME = "Forename";
		protected const string EMAIL_HOME = "HomeEmail";
		protected const string EMAIL_WORK = "WorkEmail";
		protected const string HOME_TEL = "HomeTel";
		protected const string MAIN_TEL = "MainTel";
		protected const string MOBILE_NO = "MobileNo";		
		protected const string ADDRESS_ID = "AddressId";
		
		public MISParents()
		: base("DtParents", "Parents")
		{
			groupTable.Columns.Add(PUPIL_REFERENCE);
			groupTable.Columns.Add(PARENT_REFERENCE);
			groupTable.Columns.Add(CONTACT_REFERENCE);
			groupTable.Columns.Add(RELATIONSHIP);
			groupTable.Columns.Add(RESPONSIBILITY);
			groupTable.Columns.Add(COURT_ORDER);
			groupTable.Columns.Add(TITLE);
			groupTable.Columns.Add(SURNAME);
			groupTable.Columns.Add(FORENAME);
			groupTable.Columns.Add(EMAIL_HOME);
			groupTable.Columns.Add(EMAIL_WORK);
			groupTable.Columns.Add(HOME_TEL);
			groupTable.Columns.Add(MAIN_TEL);
			groupTable.Columns.Add(MOBILE_NO);
			groupTable.Columns.Add(ADDRESS_ID);
		}
	}
}
