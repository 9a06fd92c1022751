/*
 * Holds one postal address as ten independent text parts, from reference to postcode; Global keeps
 * a shared AddressList of these.
 */
namespace SIMSExtractorLibrary.Classes
{
    /// <summary>
    /// Plain mutable record: every part starts as an empty string rather than null, and no setter
    /// checks or trims its value, so a caller that assigns null gets null back.
    /// </summary>
    public class Address
    {
        /// <summary>
        /// Each backing field is read and written only through its matching property; nothing else
        /// in the class touches it.
        /// </summary>
        private string reference = string.Empty;
        private string apartment = string.Empty;
        private string houseName = string.Empty;
        private string houseNumber = string.Empty;
        private string street = string.Empty;
        private string district = string.Empty;
        private string town = string.Empty;
        private string county = string.Empty;
        private string country = string.Empty;
        private string postCode = string.Empty;

        /// <summary>
        /// Properties are pure pass-throughs; there is no formatting, validation or combining of
        /// parts into a full address here.
        /// </summary>
        public string Reference
        {
            get
            {
                return this.reference;
            }
            set
            {
                this.reference = value;
            }
        }
        public string Apartment
        {
            get
            {
                return this.apartment;
            }
            set
            {
                this.apartment = value;
            }
        }
        public string HouseName
        {
            get
            {
                return this.houseName;
            }
            set
            {
                this.houseName = value;
            }
        }
        public string HouseNumber
        {
            get
            {
                return this.houseNumber;
            }
            set
            {
                this.houseNumber = value;
            }
        }
        /// <summary>
        /// Every part is optional; an unset part reads as empty, so callers can test Length instead
        /// of null unless something assigned null.
        /// </summary>
        public string Street
        {
            get
            {
                return this.street;
            }
            set
            {
                this.street = value;
            }
        }
        public string District
        {
            get
            {
                return this.district;
            }
            set
            {
                this.district = value;
            }
        }
        public string Town
        {
            get
            {
                return this.town;
            }
            set
            {
                this.town = value;
            }
        }
        public string County
        {
            get
            {
                return this.county;
            }
            set
            {
                this.county = value;
            }
        }
        public string Country
        {
            get
            {
                return this.country;
            }
            set
            {
                this.country = value;
            }
        }
        /// <summary>
        /// PostCode is stored exactly as given, with no case or spacing normalisation.
        /// </summary>
        public string PostCode
        {
            get
            {
                return this.postCode;
            }
            set
            {
                this.postCode = value;
            }
        }
    }
}
