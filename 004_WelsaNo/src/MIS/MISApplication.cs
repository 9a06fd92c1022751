/*
 * Base for MIS application types. It stores the supplying company, the MISApplications and
 * Applications values and a display name, all readonly, set once in the constructor and exposed
 * through get-only properties. Subclasses pass fixed values up through the four-argument
 * constructor.
 */
namespace WelsaNo.MIS
{
    public abstract class MISApplication : IMISApplication
    {
        protected readonly MISCompany company;
        protected readonly Applications application;
        protected readonly MISApplications misApplication;
        protected readonly string name = string.Empty;

        public MISCompany Company
        {
            get { return company; }
        }

        public MISApplications MisApplication
        {
            get { return misApplication; }
        }

        public Applications Application
        {
            get { return application; }
        }

        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Leaves company null, name empty and both enums at their default values.
        /// </summary>
        public MISApplication()
        {
        }

        public MISApplication( MISCompany company, MISApplications misApplication, string name, Applications application )
        {
            this.company = company;
            this.misApplication = misApplication;
            this.application = application;
            this.name = name;
        }
    }
}
