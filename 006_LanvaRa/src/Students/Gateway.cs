/*
 * Loads every current SIMS student once, on the first call to Instance, and keeps them as Student
 * records that can be filtered by year. Each record is built by loading the student's full SIMS
 * details to read the year group, so the first call costs one SIMS load per student. Later calls
 * reuse the same list.
 */
using System;
using System.Collections.Generic;
using SIMS.Processes;
using SIMS.Entities;

namespace LanvaRa.Students
{
    /// <summary>
    /// Retrieves a selection of students from SIMS
    /// </summary>
    public class Gateway
    {
        #region Private Variables
        private List<Student> _students = new List<Student>();
        private static Gateway gateway;
        #endregion
        #region Constructor
        private Gateway()
        {
            this.Populate();
        }
        #endregion
        #region Singleton
        public static Gateway Instance()
        {
            if (gateway == null)
            {
                gateway = new Gateway();
            }
            return gateway;
        }
        #endregion
        #region Populate
        private void Populate()
        {
            StudentBrowseProcess stuProcess = new StudentBrowseProcess();
            // The wildcards and the "any" registration group and year group codes leave only the
            // "Current" status and today's date to narrow the browse.
            StudentSummarys stuSummarys = stuProcess.GetStudents("Current", Cache.WildcardAny, Cache.WildcardAny, stuProcess.RegistrationGroupAny.Code, stuProcess.YearGroupAny.Code, Cache.WildcardAny, Cache.WildcardAny, DateTime.Now, false);
            foreach (StudentSummary stuSummary in stuSummarys)
            {
                _students.Add(this.Build(stuSummary));
            }
        }
        #endregion
        #region Build
        private Student Build(StudentSummary studentSummary)
        {
            Student student = new Student();
            student.Id = studentSummary.ID;
            student.Forename = studentSummary.Forename;
            student.ChosenForename = studentSummary.ChosenName;
            student.Surname = studentSummary.LegalSurname;
            student.ChosenSurname = studentSummary.Surname;
            
            EditStudentInformation esi = new EditStudentInformation();
            esi.Load(new Person(studentSummary.ID), DateTime.Now);
            try
            {
                // If the year group cannot be read, the exception is swallowed and Year keeps
                // whatever value the Student type starts with.
                student.Year = esi.Student.YearGroup.Code;
            }
            catch {}
             
            return student;
        }
        #endregion
        #region GetByYear
        /// <summary>
        /// "all" in any letter case returns the cached list itself, not a copy, so changes a caller
        /// makes to it change the gateway's list. Any other value builds a new list of the students
        /// whose Year matches it, ignoring case.
        /// </summary>
        public List<Student> GetByYear(string year)
        {
            List<Student> selection = new List<Student>();
            
            if (year.ToLower() == "all")
            {
                selection = _students;
            }
            else
            {
                foreach (Student student in _students)
                {
                    if (student.Year.ToLower() == year.ToLower())
                    {
                        selection.Add(student);
                    }
                }
            }
            
            return selection; 
        }
        #endregion
    }
}
