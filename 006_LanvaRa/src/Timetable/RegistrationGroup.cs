/*
 * Wraps a SIMS registration group in a local type that holds its base group ID and short name,
 * plus a reference built from the school reference and that ID. The shared factory makes a new
 * wrapper on each call, and each wrapper copies its values from the SIMS entity at construction.
 */
using SIMS.Entities;
using WelsaNo;

namespace LanvaRa.Timetable
{
public class RegistrationGroup
{ // RGRP

    int id;
    string name = string.Empty;

    SIMS.Entities.RegistrationGroup simsRegistrationGroup;

    public int ID { get { return id; } }
    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
        }
    }
    /// <summary>
    /// Worked out on each read from the school reference and the copied ID.
    /// </summary>
    public string FrogReference { get { return School.Get().SchoolReference() + id.ToString(); } }

    public RegistrationGroup()
    {
    }

    ~RegistrationGroup()
    {
        simsRegistrationGroup = null;
    }

    public RegistrationGroup(SIMS.Entities.RegistrationGroup registrationGroup)
    {
        simsRegistrationGroup = registrationGroup;
        Populate();
    }

    /// <summary>
    /// Copies the ID and name from the stored entity. If that throws, as it does for a null entity,
    /// it returns false and the fields stay 0 and empty. The constructor does not check the result.
    /// </summary>
    bool Populate()
    {
        try
        {
            id = simsRegistrationGroup.BaseGroupID;
            name = simsRegistrationGroup.ShortName;
        }
        catch
        {
            return false;
        }
        return true;
    }
}

/// <summary>
/// This class always allows for the return of a Registration Group.
/// </summary>
public class RegistrationGroups
{
    static RegistrationGroups registrationGroups;

    private RegistrationGroups()
    {
    }

    public static RegistrationGroups Get()
    {
        if (registrationGroups == null)
        {
            registrationGroups = new RegistrationGroups();
        }
        return registrationGroups;
    }

    public RegistrationGroup GetRegistrationGroup(SIMS.Entities.RegistrationGroup registrationGroup)
    {
        // Never returns null: a null entity still gives a wrapper with ID 0 and an empty name,
        // because Populate catches the failure.
        return new RegistrationGroup(registrationGroup);
    }

}
}
