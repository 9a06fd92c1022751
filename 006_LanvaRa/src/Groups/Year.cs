/*
 * A plain, settable holder for a year group's id, code and name, with no SIMS dependency; the code
 * and name start empty.
 */
namespace LanvaRa.Groups
{
    public class Year
    { // YEAR

        int id;
        public int Id { get { return id; } set { id = value; } }

        string code = "";
        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        string name = string.Empty;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public Year()
        {
        }
    }
}
