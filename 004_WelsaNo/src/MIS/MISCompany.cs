/*
 * Base for supplier companies. It keeps a MISCompanies value and a display name, set once through
 * the constructor. The parameterless constructor leaves the enum at its default and the name
 * empty.
 */
namespace WelsaNo.MIS
{
    public abstract class MISCompany : IMISCompany
    {
        private MISCompanies company;
        private string name = string.Empty;

        public MISCompanies Company
        {
            get { return company; }
        }

        public string Name
        {
            get { return name; }
        }

        public MISCompany()
        {
        }

        public MISCompany( MISCompanies company, string name )
        {
            this.company = company;
            this.name = name;
        }
    }
}
