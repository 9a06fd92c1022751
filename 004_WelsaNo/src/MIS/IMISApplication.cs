/*
 * Describes an MIS application by name, company and both application enumerations.
 */
namespace WelsaNo.MIS
{
    public interface IMISApplication
    {
        string Name { get; }
        MISCompany Company { get; }
        MISApplications MisApplication { get; }
        Applications Application { get; }
    }
}
