/*
 * Sets up the address group's table, DtAddress shown as Addresses, with ten text columns from Id
 * to PostCode. Subclasses use the protected constants to address these columns, and the order of
 * the Add calls is the order of the XML child elements.
 */
namespace MISExtractor.Groups
{
	abstract public class MISAddress : Group
	{
		protected const string ADDRESS_ID = "Id";
		protected const string APARTMENT = "Apartment";
		protected const string HOUSE_NAME = "HouseName";
		protected const string HOUSE_NUMBER = "HouseNumber";
		protected const string STREET = "Street";
		protected const string DISTRICT = "District";
		protected const string TOWN = "Town";
		protected const string COUNTY = "County";
        protected const string COUNTRY = "Country";
		protected const string POST_CODE = "PostCode";

		public MISAddress() : base("DtAddress", "Addresses")
		{
			// Adding a column by name only creates a string column, so every address value is held
			// as text.
			this.groupTable.Columns.Add(ADDRESS_ID);
			this.groupTable.Columns.Add(APARTMENT);
			this.groupTable.Columns.Add(HOUSE_NAME);
			this.groupTable.Columns.Add(HOUSE_NUMBER);
			this.groupTable.Columns.Add(STREET);
			this.groupTable.Columns.Add(DISTRICT);
			this.groupTable.Columns.Add(TOWN);
			this.groupTable.Columns.Add(COUNTY);
            this.groupTable.Columns.Add(COUNTRY);
			this.groupTable.Columns.Add(POST_CODE);
		}
	}
}
