/*
 * Enumerations of MIS companies and MIS applications, used by the MIS interfaces.
 */
namespace WelsaNo.MIS
{
    public enum MISCompanies
    {
        Serco,
        Capita
    }

    public enum MISApplications
    {
        SIMS,
        CMIS,
        E1
    }
}
