/*
 * Year group name plus a reference built from the school reference followed by the name, e.g.
 * prefix "S1" and name "7" give "S17".
 */
namespace SIMSExtractorLibrary.Classes
{
    public class YearGroup
    {
        private string name = string.Empty;
        private string reference = string.Empty;

        public string Name
        {
            get
            {
                return name;
            }
        }

        public string Reference
        {
            get
            {
                return reference;
            }
        }

        public YearGroup(string name)
        {
            this.name = name;
            // Computed once at construction, so a later change to the school reference does not
            // update it.
            this.reference = WelsaNo.School.Get().SchoolReference() + name;
        }
    }
}
