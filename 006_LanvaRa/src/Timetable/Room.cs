/*
 * Reads every room from SIMS through the room-details process, with the wildcard for both filter
 * arguments. Each summary becomes a Room whose code is the short name, whose name is the long
 * name, and which keeps the description and ID. Rooms is a shared instance made on first use.
 */
using System.Collections.Generic;
using SIMS.Entities;
using SIMS.Processes;
using WelsaNo;

namespace LanvaRa.Timetable
{
public class Room
{ // ROOM

    int id;
    public int ID { get { return id; } }

    /// <summary>
    /// The school reference followed by the room ID, worked out on each read.
    /// </summary>
    public string Reference { get { return School.Get().SchoolReference() + id.ToString(); } }

    string code = string.Empty;
    public string Code { get { return code; } }

    string name = string.Empty;
    public string Name { get { return name; } }

    string description = string.Empty;
    public string Description { get { return description; } }

    public Room()
    {
    }

    public Room(RoomSummary roomSummary)
    {
        id = roomSummary.ID;
        code = roomSummary.ShortName;
        name = roomSummary.LongName;
        description = roomSummary.Description;
    }
}

public class Rooms
{ // ROOM
    /// <summary>
    /// Public and static, so code outside Get can read or replace the shared instance.
    /// </summary>
    public static Rooms rooms;

    private Rooms()
    {
    }

    public static Rooms Get()
    {
        if (rooms == null)
        {
            rooms = new Rooms();
        }
        return rooms;
    }

    public List<Room> GetRooms()
    {
        List<Room> planetRooms = new List<Room>();

        EditRoomDetails proom = new EditRoomDetails();
        RoomSummarys simsRooms = proom.GetRooms(Cache.WildcardAny, Cache.WildcardAny);

        foreach (RoomSummary room in simsRooms)
        {
            // One Room per summary, in the order the process returns them.
            planetRooms.Add(new Room(room));
        }
        return planetRooms;
    }
}
}
