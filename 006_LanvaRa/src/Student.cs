/*
 * Holds one pupil's id, forename and surname with chosen variants of each, and year, as plain
 * get/set properties. Every string field starts empty rather than null, so readers can compare or
 * join them without null checks until a caller assigns null.
 */
namespace LanvaRa
{
    public class Student
    {
        private int id;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        private string forename = string.Empty;

        public string Forename
        {
            get { return forename; }
            set { forename = value; }
        }

        private string chosen_forename = string.Empty;

        public string ChosenForename
        {
            get { return chosen_forename; }
            set { chosen_forename = value; }
        }

        private string surname = string.Empty;

        public string Surname
        {
            get { return surname; }
            set { surname = value; }
        }

        private string chosen_surname = string.Empty;

        public string ChosenSurname
        {
            get { return chosen_surname; }
            set { chosen_surname = value; }
        }

        private string year = string.Empty;

        public string Year
        {
            get { return year; }
            set { year = value; }
        }

        public Student()
        {
        }
    }
}
