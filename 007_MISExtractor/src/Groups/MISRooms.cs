/*
 * Lays out the rooms table with a Room_ID key, code, name and description; the class period table
 * uses the same Room_ID name for its room link.
 */
namespace MISExtractor.Groups
{
	public abstract class MISRooms : Group
	{
		protected const string ROOM_REFERENCE = "Room_ID";
		protected const string ROOM_CODE = "Room_Code";
		protected const string ROOM_NAME = "Room_Name";
		protected const string DESCRIPTION = "Description";
		
		public MISRooms()
		: base("DtRooms", "Rooms")
		{
			groupTable.Columns.Add(ROOM_REFERENCE);
			groupTable.Columns.Add(ROOM_CODE);
			groupTable.Columns.Add(ROOM_NAME);
			groupTable.Columns.Add(DESCRIPTION);
		}
	}
}
