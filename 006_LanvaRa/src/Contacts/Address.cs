/*
 * Read-only copy of a SIMS PersonAddress. The constructor copies each address part into a string
 * field and keeps only the country's description, not the country object. The parameterless
 * constructor yields ID 0 and empty strings.
 */
using SIMS.Entities;

namespace LanvaRa.Contacts
{
    public class Address
    {
        private int id;
        public int ID
        {
            get { return this.id; }
        }
        private string apartment = string.Empty;
        public string Apartment
        {
            get { return this.apartment; }
        }

        private string houseName = string.Empty;
        public string HouseName
        {
            get { return this.houseName; }
        }
        private string houseNumber = string.Empty;
        public string HouseNumber
        {
            get { return this.houseNumber; }
        }
        private string street = string.Empty;
        public string Street
        {
            get { return this.street; }
        }

        private string district = string.Empty;
        public string District
        {
            get { return this.district; }
        }
        private string town = string.Empty;
        public string Town
        {
            get { return this.town; }
        }
        private string county = string.Empty;
        public string County
        {
            get { return this.county; }
        }
        private string postCode = string.Empty;
        public string PostCode
        {
            get { return this.postCode; }
        }

        private string country = string.Empty;
        public string Country
        {
            get { return this.country; }
        }

        public Address()
        {
        }

        public Address(PersonAddress address)
        {
            // Values are copied as they are, so a null part in the source replaces the
            // empty-string default with null.
            this.id = address.ID;
            this.apartment = address.Apartment;
            this.houseName = address.HouseName;
            this.houseNumber = address.HouseNumber;
            this.street = address.Street;
            this.district = address.District;
            this.town = address.Town;
            this.county = address.County;
            this.postCode = address.Postcode;
            // Country is read through its Description, so the PersonAddress must carry a non-null
            // Country or this line throws.
            this.country = address.Country.Description;
        }
    }
}
