// Stand-in for the SIMS MIS .NET API (and its folder tools, which compile this file too): where the
// school's data lives and how a user is checked. The SIMS folder is named by %SystemRoot%\SIMS.ini
// (SIMSDotNetDirectory=<folder>); the data is one DataSet XML file, <folder>/<DatabaseName>.xml, with
// DatabaseName from <folder>/connect.ini (a Redirect=<folder> line hands over to another connect.ini).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SIMS
{
    internal static class SIMSData
    {
        internal const string Any = "*";

        internal static DataSet Data;
        internal static string FileName;

        internal static string Ini(string file, string key)
        {
            foreach (string line in File.ReadAllLines(file))
            {
                string[] data = line.Split(new[] { '=' }, 2);
                if (data.Length == 2 && data[0].Trim().ToLower() == key)
                    return data[1].Trim();
            }
            return null;
        }

        internal static string Folder()
        {
            return Ini(Path.Combine(Environment.GetEnvironmentVariable("SystemRoot") ?? "", "SIMS.ini"), "simsdotnetdirectory");
        }

        internal static string DatabaseName(string folder)
        {
            string redirect = Ini(Path.Combine(folder, "connect.ini"), "redirect");
            return redirect != null ? DatabaseName(redirect) : Ini(Path.Combine(folder, "connect.ini"), "databasename");
        }

        /// <summary>The tools' /KEY:value arguments (a flag without a value gives ""); keys in upper case.</summary>
        internal static Dictionary<string, string> Arguments(string[] args)
        {
            Dictionary<string, string> arguments = new Dictionary<string, string>();
            foreach (string arg in args)
            {
                string[] pair = arg.Split(new[] { ':' }, 2);
                arguments[pair[0].TrimStart('/').ToUpperInvariant()] = pair.Length == 2 ? pair[1].Trim('"') : string.Empty;
            }
            return arguments;
        }

        /// <summary>Reads the data file of the given database (connect.ini's when empty).</summary>
        internal static DataSet Load(string database, out string fileName)
        {
            string folder = Folder();
            if (string.IsNullOrEmpty(database))
                database = DatabaseName(folder);
            fileName = Path.Combine(folder, database + ".xml");
            DataSet data = new DataSet();
            data.ReadXml(fileName);
            return data;
        }

        /// <summary>Throws with the messages the SIMS tools print for an unknown user or a wrong password.</summary>
        internal static DataRow CheckUser(DataSet data, string user, string password)
        {
            DataRow row = Rows(data, "Users").FirstOrDefault(r => Str(r, "UserName").Equals(user ?? "", StringComparison.OrdinalIgnoreCase));
            if (row == null)
                throw new UnauthorizedAccessException("'" + user + "' is not a valid SIMS User");
            if (Str(row, "Password") != password)
                throw new UnauthorizedAccessException("Password Error: the password for '" + user + "' is wrong");
            return row;
        }

        internal static DataSet Current
        {
            get
            {
                if (Data == null)
                    throw new InvalidOperationException("Not logged in to SIMS");
                return Data;
            }
        }

        internal static IEnumerable<DataRow> Rows(DataSet data, string table)
        {
            return data.Tables.Contains(table) ? data.Tables[table].Rows.Cast<DataRow>() : Enumerable.Empty<DataRow>();
        }

        internal static IEnumerable<DataRow> Rows(string table)
        {
            return Rows(Current, table);
        }

        internal static string Str(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) && !row.IsNull(column) ? Convert.ToString(row[column], CultureInfo.InvariantCulture) : string.Empty;
        }

        internal static int Int(DataRow row, string column)
        {
            return Str(row, column).Length > 0 ? Convert.ToInt32(row[column], CultureInfo.InvariantCulture) : 0;
        }

        internal static DateTime Date(DataRow row, string column)
        {
            return Str(row, column).Length > 0 ? Convert.ToDateTime(row[column], CultureInfo.InvariantCulture) : DateTime.MinValue;
        }

        internal static bool Bool(DataRow row, string column)
        {
            return Str(row, column).Length > 0 && Convert.ToBoolean(row[column], CultureInfo.InvariantCulture);
        }

        /// <summary>True when the date falls on a day from from's day to to's day.</summary>
        internal static bool InRange(DateTime date, DateTime from, DateTime to)
        {
            return date >= from.Date && date < to.Date.AddDays(1);
        }

        /// <summary>A filter that is empty or the wildcard matches everything; otherwise equal text, any case.</summary>
        internal static bool Match(string filter, string value)
        {
            return string.IsNullOrEmpty(filter) || filter == Any || string.Equals(filter, value, StringComparison.OrdinalIgnoreCase);
        }
    }
}
