/*
 * Defines Serco as an MIS company with its enum value and name.
 */
namespace WelsaNo.MIS
{
    public class Serco : MISCompany
    {
        public Serco() :
            base( MISCompanies.Serco, "Serco" )
        {
        }
    }
}
