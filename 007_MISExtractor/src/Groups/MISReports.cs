/*
 * A single abstract GetReports hook, not derived from Group.
 */
namespace MISExtractor.Groups
{
    public abstract class MISReports
    {
        public abstract void GetReports();
    }
}
