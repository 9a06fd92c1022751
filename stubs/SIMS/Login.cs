// Stand-in for the SIMS MIS .NET API: the third-party login and the session cache. Login checks the
// user against the Users table of the data file (see Data.cs) and fills the cache from it.
using System;
using System.Data;
using System.Linq;

namespace SIMS.Entities
{
    public class Cache
    {
        public static string WildcardAny { get { return SIMSData.Any; } }
        public static CurrentUser CurrentUser { get; internal set; } = new CurrentUser();
        public static CurrentDatabase CurrentDatabase { get; } = new CurrentDatabase();
        public static CurrentSchool CurrentSchool { get; internal set; } = new CurrentSchool();
        public static bool ThirdPartyLogin { get; set; }
    }

    public class CurrentUser
    {
        public int PersonID { get; internal set; }
        public int UserID { get; internal set; }
    }

    public class CurrentDatabase
    {
        public DatabaseMode DatabaseMode { get; set; }
    }

    public class CurrentSchool
    {
        public string LEANumber { get; internal set; } = string.Empty;
        public string SchoolNumber { get; internal set; } = string.Empty;
        public string SchoolName { get; internal set; } = string.Empty;
    }

    public class DatabaseMode
    {
        public DatabaseMode(bool readOnly)
        {
        }
    }

    /// <summary>A value held the way SIMS entities hold their attributes; prints as its value.</summary>
    public class EntityValue<T>
    {
        public T Value { get; set; }

        public override string ToString()
        {
            return Value == null ? string.Empty : Value.ToString();
        }
    }

    /// <summary>A lookup (country, status, outcome, role, ...): an id, a code and a description.</summary>
    public class CodeDescription
    {
        public int ID { get; internal set; }
        public string Code { get; internal set; } = string.Empty;
        public string Description { get; internal set; } = string.Empty;

        public override string ToString()
        {
            return Description;
        }

        /// <summary>Null for an empty description, as SIMS gives no lookup for an unset field.</summary>
        internal static CodeDescription Of(string description)
        {
            return description.Length == 0 ? null : new CodeDescription { Code = description, Description = description };
        }
    }
}

namespace SIMS.Processes
{
    using SIMS.Entities;

    public class Login
    {
        private readonly string database;
        private DataSet data;
        private string fileName;
        private int signature;

        public Login(string server, string database)
        {
            this.database = database;
        }

        /// <summary>Opens the database's data file and checks the user; the signature names the database.</summary>
        public int GetDatabaseSignature(string user, string password, string application, bool thirdParty)
        {
            data = SIMSData.Load(database, out fileName);
            SIMSData.CheckUser(data, user, password);
            signature = fileName.ToLowerInvariant().Aggregate(17, (sum, c) => sum * 31 + c) & 0x7fffffff | 1;
            return signature;
        }

        public void Init(int signature, string user, string password)
        {
            if (data == null || signature != this.signature)
                throw new InvalidOperationException("The database signature does not match");
            DataRow row = SIMSData.CheckUser(data, user, password);
            DataRow school = SIMSData.Rows(data, "School").FirstOrDefault();

            SIMSData.Data = data;
            SIMSData.FileName = fileName;
            Cache.CurrentUser = new CurrentUser { PersonID = SIMSData.Int(row, "PersonID"), UserID = SIMSData.Int(row, "UserID") };
            Cache.CurrentSchool = school == null ? new CurrentSchool() : new CurrentSchool { LEANumber = SIMSData.Str(school, "LEANumber"), SchoolNumber = SIMSData.Str(school, "SchoolNumber"), SchoolName = SIMSData.Str(school, "SchoolName") };
        }

        public void Logout()
        {
            SIMSData.Data = null;
            Cache.CurrentUser = new CurrentUser();
            Cache.CurrentSchool = new CurrentSchool();
        }
    }
}
