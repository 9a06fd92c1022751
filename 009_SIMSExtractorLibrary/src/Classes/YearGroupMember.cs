/*
 * Immutable link between one YearGroup and one Pupil, kept in Global's YearGroupMembersList; the
 * constructor accepts null for either and stores the references as given.
 */
namespace SIMSExtractorLibrary.Classes
{
    public class YearGroupMember
    {
        private YearGroup yearGroup = null;
        private LanvaRa.Contacts.Pupil pupil = null;

        public YearGroup YearGroup
        {
            get
            {
                return yearGroup;
            }
        }

        public LanvaRa.Contacts.Pupil Pupil
        {
            get
            {
                return pupil;
            }
        }

        public YearGroupMember(YearGroup yearGroup, LanvaRa.Contacts.Pupil pupil)
        {
            this.yearGroup = yearGroup;
            this.pupil = pupil;
        }
    }
}
