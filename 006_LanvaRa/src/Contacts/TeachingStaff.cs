/*
 * Builds a staff record from an employee summary. Code, names and gender come from the summary,
 * and the full employee record is loaded by ID for the NI number and date of birth. Gender is
 * converted through the shared MIS helper, and Reference puts the school reference in front of the
 * ID.
 */
using System;
using SIMS.Entities;
using SIMS.Processes;
using WelsaNo.MIS;
using WelsaNo;

namespace LanvaRa.Contacts
{
public class TeachingStaff
{ // EMPL

    int id;

    string staffCode = string.Empty;
    string title = string.Empty;
    string forename = string.Empty;
    string chosenName = string.Empty;
    string surname = string.Empty;
    string legalSurname = string.Empty;
    string gender = string.Empty;
    string niNumber = string.Empty;
    DateTime dateOfBirth = DateTime.MinValue;

    public int Id { get { return id; } }
    public string StaffCode { get { return staffCode; } }
    public string Title { get { return title; } }
    public string Forename { get { return forename; } }
    public string ChosenName { get { return chosenName; } }
    public string Surname { get { return surname; } }
    public string LegalSurname { get { return legalSurname; } }
    public string Gender { get { return gender; } }
    /// <summary>
    /// Worked out on each read, so it follows the current school reference rather than one fixed at
    /// construction.
    /// </summary>
    public string Reference { get { return School.Get().SchoolReference() + id.ToString(); } }
    public string NINumber { get { return niNumber; } }
    public DateTime DateOfBirth { get { return dateOfBirth; } }

    /// <summary>
    /// Leaves id at 0, every string empty and DateOfBirth at DateTime.MinValue.
    /// </summary>
    public TeachingStaff()
    {
    }

    public TeachingStaff(SIMS.Entities.EmployeeSummary employeeSummary)
    {

        id = employeeSummary.ID;
        EditEmployee employee = new EditEmployee();
        // The record is loaded as at now. Only NINumber and DateOfBirth are read from it, and
        // every other field comes from the summary.
        employee.Load(id, DateTime.Now);

        staffCode = employeeSummary.EmployeeCode;

        title = employeeSummary.Title;

        forename = employeeSummary.Forename;

        chosenName = employeeSummary.ChoosenName;

        surname = employeeSummary.Surname;

        legalSurname = employeeSummary.LegalSurname;

        // The raw summary gender is stored only after conversion by MISGeneric.
        gender = MISGeneric.Get().Gender(employeeSummary.Gender);

        niNumber = employee.Employee.NINumber;

        dateOfBirth = employee.Employee.DateOfBirth;
    }
}
}
