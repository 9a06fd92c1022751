/*
 * Mutable record with a name, reference, code and group reference, all empty by default; Global
 * keeps these in RegList.
 */
namespace SIMSExtractorLibrary.Classes
{
    public class Reg
    {
        private string name = string.Empty;
        private string reference = string.Empty;
        private string code = string.Empty;
        private string groupReference = string.Empty;

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
          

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

        public string Code
        {
            get
            {
                return this.code;
            }
            set
            {
                this.code = value;
            }
        }

        /// <summary>
        /// GroupReference is a plain string, not a link to another object, so nothing keeps it
        /// consistent with the group it names; callers must match it themselves.
        /// </summary>
        public string GroupReference
        {
            get
            {
                return this.groupReference;
            }
            set
            {
                this.groupReference = value;
            }
        }

    }
}
