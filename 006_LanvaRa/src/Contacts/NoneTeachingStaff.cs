/*
 * Copies one SIMS employee summary into read-only name, code and gender fields. It also loads the
 * full employee record to add the NI number and date of birth, which the summary does not carry.
 * The reference is computed on each read from the school prefix and the employee id, so employee
 * 12 gets the prefix followed by 12.
 */
using System;

namespace LanvaRa.Contacts
{
    /// <summary>
    /// This is a wrapper class for the ASM EmployeeSummary objects.
    /// </summary>
    public class NoneTeachingStaff
    {
        #region Variabes
        private int id ;
        private string staffCode = String.Empty;
        private string title = String.Empty;
        private string forename = String.Empty;
        private string chosenName = String.Empty;
        private string surname = String.Empty;
        private string legalSurname = String.Empty;
        private string gender = String.Empty;
        private string niNumber = String.Empty;
        private DateTime dateOfBirth = DateTime.MinValue;
        #endregion

        #region Properties
        public int Id
        {
            get { return id; }
        }
        public string StaffCode
        {
            get { return this.staffCode; }
        }
        public string Title
        {
            get { return this.title; }
        }
        public string Forename
        {
            get { return this.forename; }
        }
        public string ChosenName
        {
            get { return this.chosenName; }
        }
        public string Surname
        {
            get { return this.surname; }
        }
        public string LegalSurname
        {
            get { return this.legalSurname; }
        }
        public string Gender
        {
            get { return this.gender; }
        }
        public string NINumber
        {
            get { return this.niNumber; }
        }
        public string Reference
        {
            get { return WelsaNo.School.Get().SchoolReference() + id.ToString(); }
        }
        #endregion

        #region default constructor
        public NoneTeachingStaff() { }
        #endregion
        
        #region Build from Employee Summary
        public NoneTeachingStaff(SIMS.Entities.EmployeeSummary employeeSummary)
        {
            this.id = employeeSummary.ID;
            // The full employee record is loaded as of the current time for every wrapper built,
            // which costs one SIMS load per employee. Its Employee object supplies the NI number
            // and date of birth at the end.
            SIMS.Processes.EditEmployee employee = new SIMS.Processes.EditEmployee();
            employee.Load(this.id, DateTime.Now);
            this.staffCode = employeeSummary.EmployeeCode;
            this.title = employeeSummary.Title;
            this.forename = employeeSummary.Forename;
            this.chosenName = employeeSummary.ChoosenName;
            this.surname = employeeSummary.Surname;
            this.legalSurname = employeeSummary.LegalSurname;
            // Gender goes through the shared MISGeneric mapper, the same one the pupil wrapper
            // uses, so staff and pupils get their gender text from the same mapping.
            this.gender = WelsaNo.MIS.MISGeneric.Get().Gender(employeeSummary.Gender);
            this.niNumber = employee.Employee.NINumber;
            this.dateOfBirth = employee.Employee.DateOfBirth;
        }
        #endregion
    }
}
