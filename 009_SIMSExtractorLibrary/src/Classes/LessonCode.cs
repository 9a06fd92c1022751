/*
 * Pairs a reference with a mark string; both start empty, accept any value including null, and are
 * collected in Global's LessonCodesList.
 */
namespace SIMSExtractorLibrary.Classes
{
    public class LessonCode
    {
        private string reference = string.Empty;
        private string mark = string.Empty;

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

        public string Mark
        {
            get
            {
                return this.mark;
            }
            set
            {
                this.mark = value;
            }
        }

    }
}
