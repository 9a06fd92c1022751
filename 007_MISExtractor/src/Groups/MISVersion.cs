/*
 * Lays out the version information table with exporter version, MIS type, MIS version, server name
 * and database name. The constant IMPORTER_VERSION maps to a column called ExporterVersion.
 */
namespace MISExtractor.Groups
{
	public abstract class MISVersion : Group
	{
		protected const string IMPORTER_VERSION = "ExporterVersion";
		protected const string MIS_TYPE = "MISType";
		protected const string MIS_VERSION = "MISVersion";
		protected const string SERVER_NAME = "ServerName";
		protected const string DATABASE_NAME = "DatabaseName";
		
		public MISVersion()
		: base("DtVersion", "Version Information")
		{
			groupTable.Columns.Add(IMPORTER_VERSION);
			groupTable.Columns.Add(MIS_TYPE);
			groupTable.Columns.Add(MIS_VERSION);
			groupTable.Columns.Add(SERVER_NAME);
			groupTable.Columns.Add(DATABASE_NAME);
		}
	}
}
