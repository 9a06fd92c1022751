/*
 * Read-only description of a teaching class and its subject, filled from one report row of at
 * least five strings.
 */
namespace SIMSExtractorLibrary.Classes
{
    public class Class
    {
        private int id = 0;
        private int subjectID = 0;
        private string name = string.Empty;
        private string subjectCode = string.Empty;
        private string subjectName = string.Empty;


        public int ID
        {
            get
            {
                return id;
            }
        }

        public int SubjectID
        {
            get
            {
                return subjectID;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public string SubjectCode
        {
            get
            {
                return subjectCode;
            }
        }

        public string SubjectName
        {
            get
            {
                return subjectName;
            }
        }

        public Class()
        { }

        /// <summary>
        /// Column order is id, name, subject code, subject name, subject id; e.g.
        /// {"12","7A/Ma","MA","Maths","3"} gives ID 12 and SubjectID 3. A non-numeric id leaves 0
        /// because TryParse writes 0 on failure, and fewer than five values throws
        /// IndexOutOfRangeException.
        /// </summary>
        public Class(string[] values)
        {
            int.TryParse(values[0], out id);
            int.TryParse(values[4], out subjectID);
            name = values[1];
            subjectCode = values[2];
            subjectName = values[3];
        }
    }
}
