/*
 * Loads staff lists from SIMS through a lazily created single instance. Each method runs a fresh
 * BrowseEmployee load with a different EmployeeFilter, every other filter set to the wildcard, and
 * the current time as the date. Each EmployeeSummary is wrapped in TeachingStaff or
 * NoneTeachingStaff, and one dot per employee is printed as progress.
 */
using System;
using System.Collections.Generic;
using SIMS.Processes;
using SIMS.Entities;
using Cache = SIMS.Entities.Cache;

namespace LanvaRa.Contacts
{
    public class Employees
    {
        public static Employees employees;

        private Employees()
        { 
        }

        public static Employees Get()
        {
            if (Employees.employees == null)
                Employees.employees = new Employees();

            return Employees.employees;
        }

        /// <summary>
        /// Returns everyone the AllEmployees filter yields, all wrapped as TeachingStaff.
        /// </summary>
        public List<TeachingStaff> AllStaff()
        {
            BrowseEmployee be = new BrowseEmployee();
            List<TeachingStaff> staff = new List<TeachingStaff>();

            be.Load(EmployeeFilter.AllEmployees, Cache.WildcardAny, Cache.WildcardAny, Cache.WildcardAny, Cache.WildcardAny, Cache.WildcardAny, false, DateTime.Now);

            foreach (EmployeeSummary emp in be.Employees)
            {
                Console.Write(".");
                staff.Add(new TeachingStaff(emp));
            }

            return staff;
        }

        public List<NoneTeachingStaff> NoneTeachingStaff()
        {
            BrowseEmployee be = new BrowseEmployee();
            List<NoneTeachingStaff> staff = new List<NoneTeachingStaff>();

            be.Load(EmployeeFilter.Support, Cache.WildcardAny, Cache.WildcardAny, Cache.WildcardAny, Cache.WildcardAny, Cache.WildcardAny, false, DateTime.Now);

            foreach (EmployeeSummary emp in be.Employees)
            {
                // Only this list skips entries with ID 0; the other two keep them.
                if (emp.ID != 0)
                {
                    Console.Write(".");
                    staff.Add(new NoneTeachingStaff(emp));
                }
            }

            return staff;
        }

        public List<TeachingStaff> TeachingStaff()
        {
            BrowseEmployee be = new BrowseEmployee();
            List<TeachingStaff> staff = new List<TeachingStaff>();

            // The fully qualified name is the same SIMS.Processes.EmployeeFilter used by the other
            // methods.
            be.Load(SIMS.Processes.EmployeeFilter.TeacherAllRoles, Cache.WildcardAny, Cache.WildcardAny, Cache.WildcardAny, Cache.WildcardAny, Cache.WildcardAny, false, DateTime.Now);

            foreach (EmployeeSummary emp in be.Employees)
            {
                Console.Write(".");
                staff.Add(new TeachingStaff(emp));
            }

            return staff;
        }
    }
}
