/*
 * Loads year groups by importing the DtYears report and then running it; if the import doesn't
 * report success, an empty list comes back and nothing is run.
 */
using System;
using System.Collections.Generic;

namespace LanvaRa.Groups.Years
{
    public class Gateway
    {
        private static Gateway gateway;

        private Gateway()
        {
        }

        public static Gateway Instance()
        {
            if (gateway == null) gateway = new Gateway();
            return gateway;
        }

        public List<Year> GetAll()
        {
            List<Year> years = new List<Year>();

            if (!Global.Get().InstallReport("DtYears"))
                return years;

            List<string[]> data = Global.Get().RunReport("DtYears");

            Year year;
            foreach (string[] record in data)
            {
                year = Build(record);
                years.Add(year);
            }

            return years;
        }

        /// <summary>
        /// RunReport drops the report's first column, so data[0] is its second: parsed as the
        /// integer id, then code and name; a non-numeric id throws.
        /// </summary>
        private Year Build(string[] data)
        {
            Year year = new Year();

            year.Id = Int32.Parse(data[0]);
            year.Code = data[1];
            year.Name = data[2];

            return year;
        }
    }
}
