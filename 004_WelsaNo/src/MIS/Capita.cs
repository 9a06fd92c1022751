/*
 * Fixes the company enum value and the display name passed to MISCompany, and adds no behaviour.
 */
namespace WelsaNo.MIS
{
    public class Capita : MISCompany
    {
        public Capita() :
            base( MISCompanies.Capita, "Capita" )
        {
        }
    }
}
