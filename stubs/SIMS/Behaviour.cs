// Stand-in for the SIMS MIS .NET API: achievements and behaviour incidents, read from the data file's
// Behaviours table (Kind Positive or Negative) and BehaviourStudents (the pupils linked to each event).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SIMS.Entities
{
    public class BehaviourStudentLink
    {
        public StudentSummary StudentSummary { get; internal set; }
        public EntityValue<CodeDescription> OutcomeAttribute { get; internal set; }
        public CodeDescription Outcome { get { return OutcomeAttribute.Value; } }
        public CodeDescription Role { get; internal set; }
        public int EventPoints { get; internal set; }
    }

    /// <summary>The fields achievements and incidents share, filled from a Behaviours row.</summary>
    public abstract class BehaviourEvent
    {
        public int ID { get; internal set; }
        public string Comments { get; internal set; }
        public DateTime EventDate { get; internal set; }
        public string Description { get; internal set; }
        public CodeDescription RecordedByAttribute { get; internal set; }
        public EntityValue<List<BehaviourStudentLink>> StudentLinks { get; internal set; }

        internal void Fill(DataRow row)
        {
            ID = SIMSData.Int(row, "ID");
            Comments = SIMSData.Str(row, "Comments");
            EventDate = SIMSData.Date(row, "EventDate");
            Description = SIMSData.Str(row, "Description");
            RecordedByAttribute = new CodeDescription { ID = SIMSData.Int(row, "RecordedBy") };
            StudentLinks = new EntityValue<List<BehaviourStudentLink>>
            {
                Value = SIMSData.Rows("BehaviourStudents").Where(r => SIMSData.Int(r, "BehaviourID") == ID).Select(r => new BehaviourStudentLink
                {
                    StudentSummary = new StudentSummary { ID = SIMSData.Int(r, "StudentID") },
                    OutcomeAttribute = new EntityValue<CodeDescription> { Value = CodeDescription.Of(SIMSData.Str(r, "Outcome")) },
                    Role = CodeDescription.Of(SIMSData.Str(r, "Role")), EventPoints = SIMSData.Int(r, "Points")
                }).ToList()
            };
        }

        internal static DataRow Find(int id)
        {
            return SIMSData.Rows("Behaviours").First(r => SIMSData.Int(r, "ID") == id);
        }

        internal static IEnumerable<int> Browse(string kind, DateTime from, DateTime to)
        {
            return SIMSData.Rows("Behaviours").Where(r => SIMSData.Str(r, "Kind") == kind && SIMSData.InRange(SIMSData.Date(r, "EventDate"), from, to)).Select(r => SIMSData.Int(r, "ID"));
        }
    }

    public class PositiveBehaviour : BehaviourEvent
    {
        public string BehaviourType { get; internal set; }
        public string ActivityType { get; internal set; }
        public CodeDescription LocationSubject { get; internal set; }
        public CodeDescription Status { get; internal set; }
    }

    public class BehaviourIncident : BehaviourEvent
    {
        public EntityValue<string> BehaviourTypeAttribute { get; internal set; }
        public EntityValue<string> LocationSubjectAttribute { get; internal set; }
        public string EventTime { get; internal set; }
        public CodeDescription Status { get; internal set; }
        public EntityValue<CodeDescription> ActivityTypeAttribute { get; internal set; }
    }

    public class AchievementSummary
    {
        public int ID { get; internal set; }
    }

    public class AchievementSummarys
    {
        public List<AchievementSummary> Value { get; } = new List<AchievementSummary>();
    }

    public class BehaviourIncidentSummary
    {
        public int ID { get; internal set; }
    }

    public class BehaviourIncidentSummarys
    {
        public List<BehaviourIncidentSummary> Value { get; } = new List<BehaviourIncidentSummary>();
    }
}

namespace SIMS.Processes
{
    using SIMS.Entities;

    /// <summary>The achievements (positive events) on the days of the range.</summary>
    public class AchievementBrowse
    {
        public AchievementSummarys AchievementSummarys { get; private set; } = new AchievementSummarys();

        public void Populate(int studentId, int groupId, DateTime from, DateTime to)
        {
            AchievementSummarys = new AchievementSummarys();
            AchievementSummarys.Value.AddRange(BehaviourEvent.Browse("Positive", from, to).Select(id => new AchievementSummary { ID = id }));
        }

        public void Populate(int studentId, int groupId, DateTime from, DateTime to, string type, string activity, string location, string status, int recordedBy, int outcome)
        {
            Populate(studentId, groupId, from, to);
        }
    }

    public class AchievementDetail
    {
        public PositiveBehaviour PositiveBehaviour { get; private set; }

        public void Populate(AchievementSummary summary)
        {
            DataRow row = BehaviourEvent.Find(summary.ID);
            PositiveBehaviour = new PositiveBehaviour
            {
                BehaviourType = SIMSData.Str(row, "BehaviourType"), ActivityType = SIMSData.Str(row, "ActivityType"),
                LocationSubject = CodeDescription.Of(SIMSData.Str(row, "Location")), Status = CodeDescription.Of(SIMSData.Str(row, "Status"))
            };
            PositiveBehaviour.Fill(row);
        }
    }

    /// <summary>The behaviour incidents (negative events) on the days of the range.</summary>
    public class BehaviourIncidentBrowse
    {
        public BehaviourIncidentSummarys BehaviourIncidentSummarys { get; private set; } = new BehaviourIncidentSummarys();

        public void Populate(int studentId, int groupId, int typeId, int statusId, DateTime from, DateTime to)
        {
            BehaviourIncidentSummarys = new BehaviourIncidentSummarys();
            BehaviourIncidentSummarys.Value.AddRange(BehaviourEvent.Browse("Negative", from, to).Select(id => new BehaviourIncidentSummary { ID = id }));
        }

        public void Populate(int studentId, int groupId, int typeId, int statusId, DateTime from, DateTime to, string type, string activity, string location, string time, int recordedBy, int outcome, int role)
        {
            Populate(studentId, groupId, typeId, statusId, from, to);
        }
    }

    public class BehaviourIncidentDetail
    {
        public BehaviourIncident NegativeBehaviour { get; private set; }

        public void Populate(BehaviourIncidentSummary summary)
        {
            DataRow row = BehaviourEvent.Find(summary.ID);
            NegativeBehaviour = new BehaviourIncident
            {
                BehaviourTypeAttribute = new EntityValue<string> { Value = SIMSData.Str(row, "BehaviourType") },
                LocationSubjectAttribute = new EntityValue<string> { Value = SIMSData.Str(row, "Location") },
                EventTime = SIMSData.Str(row, "EventTime"), Status = CodeDescription.Of(SIMSData.Str(row, "Status")),
                ActivityTypeAttribute = new EntityValue<CodeDescription> { Value = CodeDescription.Of(SIMSData.Str(row, "ActivityType")) }
            };
            NegativeBehaviour.Fill(row);
        }
    }
}
