// Stand-in for the SIMS MIS .NET API: assessment results, sessions and categories, read from the data
// file's AssessmentResults, AssessmentSessions, AssessmentCategories and AssessmentCategoryTypes tables.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;

namespace SIMS.Entities
{
    public class Result
    {
        public int ResultID { get; internal set; }
        public int StudentID { get; internal set; }
        public int AspectID { get; internal set; }
        public string ResultValue { get; internal set; }
        public DateTime ResultDate { get; internal set; }
    }

    public class ASMMarksheetResult : Result
    {
    }

    public class PRWSessionSummary
    {
        public int ID { get; internal set; }
        public string SessionName { get; internal set; }
        public string Description { get; internal set; }
        public string Status { get; internal set; }
        public DateTime FromDate { get; internal set; }
        public DateTime ToDate { get; internal set; }
    }

    public class ASMCategory
    {
        public string Description { get { return CategoryDiscriptionAttribute.Value; } }
        public EntityValue<string> CategoryDiscriptionAttribute { get; } = new EntityValue<string>();
        public string CategoryTypeDescription { get; set; }
    }

    public class ASMCategoryType
    {
        public string Description { get; set; }
        public int ModuleID { get; set; }
    }

    public class EntityCollection<T>
    {
        public List<T> Value { get; } = new List<T>();

        public void Add(T item)
        {
            Value.Add(item);
        }
    }
}

namespace SIMS.Processes
{
    using SIMS.Entities;

    public class ResultHistory
    {
        public EntityValue<List<Result>> ResultsAttribute { get; } = new EntityValue<List<Result>> { Value = new List<Result>() };

        /// <summary>The pupil's results for one aspect.</summary>
        public void GetResultHistory(int studentId, int aspectId)
        {
            ResultsAttribute.Value.Clear();
            foreach (DataRow row in SIMSData.Rows("AssessmentResults").Where(r => SIMSData.Int(r, "StudentID") == studentId && SIMSData.Int(r, "AspectID") == aspectId))
            {
                Result result = NewResult();
                result.ResultID = SIMSData.Int(row, "ResultID");
                result.StudentID = studentId;
                result.AspectID = aspectId;
                result.ResultValue = SIMSData.Str(row, "ResultValue");
                result.ResultDate = SIMSData.Date(row, "ResultDate");
                ResultsAttribute.Value.Add(result);
            }
        }

        protected virtual Result NewResult()
        {
            return new Result();
        }
    }

    public class ASMResultHistory : ResultHistory
    {
        protected override Result NewResult()
        {
            return new ASMMarksheetResult();
        }
    }

    public class SessionBrowse
    {
        public EntityCollection<PRWSessionSummary> SessionSummarys { get; private set; } = new EntityCollection<PRWSessionSummary>();

        /// <summary>Sessions whose name starts with the given text; status "A" (or empty) means all.</summary>
        public void Populate(string name, string status)
        {
            SessionSummarys = new EntityCollection<PRWSessionSummary>();
            foreach (DataRow row in SIMSData.Rows("AssessmentSessions").Where(r => SIMSData.Str(r, "SessionName").StartsWith(name ?? "", StringComparison.OrdinalIgnoreCase)
                && (string.IsNullOrEmpty(status) || status == "A" || SIMSData.Str(r, "Status") == status)))
                SessionSummarys.Add(new PRWSessionSummary
                {
                    ID = SIMSData.Int(row, "ID"), SessionName = SIMSData.Str(row, "SessionName"), Description = SIMSData.Str(row, "Description"),
                    Status = SIMSData.Str(row, "Status"), FromDate = SIMSData.Date(row, "FromDate"), ToDate = SIMSData.Date(row, "ToDate")
                });
        }
    }

    public class StudentProfileDetail
    {
    }

    public class MaintainCategory
    {
        public EntityCollection<ASMCategory> asmCategorys { get; } = new EntityCollection<ASMCategory>();
        public EntityCollection<ASMCategoryType> asmCategoryTypes { get; } = new EntityCollection<ASMCategoryType>();

        public void Populate()
        {
            foreach (DataRow row in SIMSData.Rows("AssessmentCategories"))
            {
                ASMCategory category = new ASMCategory { CategoryTypeDescription = SIMSData.Str(row, "CategoryType") };
                category.CategoryDiscriptionAttribute.Value = SIMSData.Str(row, "Description");
                asmCategorys.Add(category);
            }
            foreach (DataRow row in SIMSData.Rows("AssessmentCategoryTypes"))
                asmCategoryTypes.Add(new ASMCategoryType { Description = SIMSData.Str(row, "Description"), ModuleID = SIMSData.Int(row, "ModuleID") });
        }

        /// <summary>Writes the categories and category types back to the data file.</summary>
        public void Save()
        {
            DataTable categories = Table("AssessmentCategories", "Description", "CategoryType");
            foreach (ASMCategory category in asmCategorys.Value)
                categories.Rows.Add(category.Description, category.CategoryTypeDescription);
            DataTable types = Table("AssessmentCategoryTypes", "Description", "ModuleID");
            foreach (ASMCategoryType type in asmCategoryTypes.Value)
                types.Rows.Add(type.Description, type.ModuleID.ToString());
            SIMSData.Current.WriteXml(SIMSData.FileName, XmlWriteMode.IgnoreSchema);
        }

        private static DataTable Table(string name, params string[] columns)
        {
            if (SIMSData.Current.Tables.Contains(name))
                SIMSData.Current.Tables.Remove(name);
            DataTable table = SIMSData.Current.Tables.Add(name);
            foreach (string column in columns)
                table.Columns.Add(column);
            return table;
        }
    }
}

namespace SIMS.Processes.ThirdParty
{
    /// <summary>Answers an assessment query message with the AssessmentResults rows that match its
    /// RequestParameters (child elements named after the columns).</summary>
    public class SIMSAssessmentMessage
    {
        public string[] GetParamOptions(string objectType)
        {
            return SIMSData.Current.Tables.Contains("AssessmentResults") ? SIMSData.Current.Tables["AssessmentResults"].Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray() : new string[0];
        }

        public XmlDocument Export(XmlDocument request)
        {
            XmlDocument response = (XmlDocument)request.Clone();
            response.SelectSingleNode("//Header/MessageType").InnerText = "RESPONSE";
            XmlNode query = response.SelectSingleNode("//QueryObject");
            XmlNodeList parameters = query.SelectNodes("RequestParameters/*");
            XmlElement results = response.CreateElement("Results");
            foreach (DataRow row in SIMSData.Rows("AssessmentResults").Where(r => parameters.Cast<XmlNode>().All(p => SIMSData.Str(r, p.Name) == p.InnerText.Trim())))
            {
                XmlElement result = response.CreateElement("Result");
                foreach (DataColumn column in row.Table.Columns)
                    result.AppendChild(response.CreateElement(column.ColumnName)).InnerText = SIMSData.Str(row, column.ColumnName);
                results.AppendChild(result);
            }
            query.AppendChild(results);
            return response;
        }
    }
}
