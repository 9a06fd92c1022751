/*
 * Describes an MIS company by its name and its MISCompanies value.
 */
namespace WelsaNo.MIS
{
    public interface IMISCompany
    {
        string Name { get; }
        MISCompanies Company { get; }
    }
}
