/*
 * Creates the period instances table, where each row carries a PeriodInstance_ID, the Period_ID it
 * belongs to, and start and end dates.
 */
namespace MISExtractor.Groups
{
	public abstract class MISPeriodInstances : Group
	{
		protected const string PERIOD_INSTANCE_REFERENCE = "PeriodInstance_ID";
		protected const string PERIOD_REFERENCE = "Period_ID";
		protected const string START_DATE = "StartDate";
		protected const string END_DATE = "EndDate";

		public MISPeriodInstances()
		: base("DtPeriodInstances", "Period Instances")
		{
			groupTable.Columns.Add(PERIOD_INSTANCE_REFERENCE);
			groupTable.Columns.Add(PERIOD_REFERENCE);
			groupTable.Columns.Add(START_DATE);
			groupTable.Columns.Add(END_DATE);
		}
	}
}
