/*
 * Loads the calendar event instances for the current academic year from SIMS as XML and turns each
 * one into a PeriodInstance, keeping one per ID. Timetable has no setters or populating
 * constructor, so its ID and name stay at their defaults.
 */
using System.Collections.Generic;
using System.Linq;
using SIMS.Entities;
using SIMS.Processes;
using WelsaNo;
using System.Xml;

namespace LanvaRa.Timetable
{
public class Timetable
{ // TIMETABLE

    int id;
    public int ID { get { return id; } }

    string name = string.Empty;
    public string Name { get { return name; } }

    public Timetable()
    {
    }
}

public class Timetables
{
    static Timetables timetables;

    private Timetables()
    {
    }

    public static Timetables Get()
    {
        if (timetables == null)
        {
            timetables = new Timetables();
        }
        return timetables;
    }

    public List<PeriodInstance> PeriodInstances()
    {
        Dictionary<int, PeriodInstance> periodInstanceList = new Dictionary<int, PeriodInstance>();
        PeriodInstance periodInstance = null;

        TPCalendar tpCalendar = new TPCalendar();

        XmlDocument xmlPeriods = new XmlDocument();
        // With no resolver, LoadXml does not fetch external DTDs or entities that the returned XML
        // refers to.
        xmlPeriods.XmlResolver = null;
        xmlPeriods.LoadXml(
            tpCalendar.GetXmlEventInstances(
                School.Get().AcademicYearStart(),
                School.Get().AcademicYearFinish()
            )
        );

        // The "//" path matches CalendarEventInstance elements at any depth of the document.
        foreach (XmlNode period in xmlPeriods.SelectNodes("//CalendarEventInstance"))
        {
            periodInstance = new PeriodInstance(period);

            // The first instance seen for an ID is kept and later ones are dropped: nodes with IDs
            // 5, 7 and 5 give two instances.
            if (!periodInstanceList.ContainsKey(periodInstance.ID))
            {
                periodInstanceList.Add(periodInstance.ID, periodInstance);
            }
        }

        // Dictionary does not promise any order for Values, so callers should not rely on document
        // order.
        return periodInstanceList.Values.ToList();
    }
}

}
