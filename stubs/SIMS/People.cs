// Stand-in for the SIMS MIS .NET API: pupils and staff, read from the data file's Students, Staff and
// PersonAddresses tables (photos are base64 image columns).
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;

namespace SIMS.Entities
{
    public interface IIDEntity
    {
        int ID { get; }
    }

    public class Person : IIDEntity
    {
        public Person(int id) { ID = id; }
        public int ID { get; }
    }

    public class PersonID : IIDEntity
    {
        public PersonID(int id) { ID = id; }
        public int ID { get; }
    }

    public class StudentSummary
    {
        public int ID { get; internal set; }
        public int PersonID { get { return ID; } }
        public string Forename { get; internal set; }
        public string ChosenName { get; internal set; }
        public string LegalSurname { get; internal set; }
        public string Surname { get; internal set; }
        public string YearGroup { get; internal set; }
        public Image Photo { get; internal set; }

        /// <summary>Null when the row has no photo.</summary>
        internal static Image PhotoOf(DataRow row)
        {
            string photo = SIMSData.Str(row, "Photo");
            return photo.Length == 0 ? null : Image.FromStream(new MemoryStream(Convert.FromBase64String(photo)));
        }
    }

    public class StudentSummarys : List<StudentSummary>
    {
    }

    public class RegistrationGroup
    {
        public int BaseGroupID { get; internal set; }
        public string ShortName { get; internal set; }
    }

    public class PersonAddress
    {
        public int ID { get; internal set; }
        public string Apartment { get; internal set; }
        public string HouseName { get; internal set; }
        public string HouseNumber { get; internal set; }
        public string Street { get; internal set; }
        public string District { get; internal set; }
        public string Town { get; internal set; }
        public string County { get; internal set; }
        public string Postcode { get; internal set; }
        public CodeDescription Country { get; internal set; }
    }

    public class Student
    {
        public int ID { get; internal set; }
        public bool IsLeaver { get; internal set; }
        public DateTime DateOfBirth { get; internal set; }
        public DateTime DateOfAdmission { get; internal set; }
        public string Forename { get; internal set; }
        public string ChosenName { get; internal set; }
        public string MiddleName { get; internal set; }
        public string LegalSurname { get; internal set; }
        public string Surname { get; internal set; }
        public string UPN { get; internal set; }
        public string AdmissionNumber { get; internal set; }
        public string Addressee { get; internal set; }
        public string Gender { get; internal set; }
        public string DFESEnrolmentStatus { get; internal set; }
        public RegistrationGroup RegGroup { get; internal set; }
        public List<PersonAddress> AddressCollection { get; internal set; }
        public CodeDescription YearGroup { get; internal set; }
        public Image Photo { get; internal set; }
    }

    public class EmployeeSummary
    {
        public int ID { get; internal set; }
        public string EmployeeCode { get; internal set; }
        public string Title { get; internal set; }
        public string Forename { get; internal set; }
        public string ChoosenName { get; internal set; }
        public string Surname { get; internal set; }
        public string LegalSurname { get; internal set; }
        public string Gender { get; internal set; }
    }

    public class EmployeePhotoSummary : EmployeeSummary
    {
        public int PersonID { get { return ID; } }
        public Image Photo { get; internal set; }
    }

    public class Employee
    {
        public string NINumber { get; internal set; }
        public DateTime DateOfBirth { get; internal set; }
    }
}

namespace SIMS.Processes
{
    using SIMS.Entities;

    public class StudentBrowseProcess
    {
        public CodeDescription RegistrationGroupAny { get; } = new CodeDescription { Code = SIMSData.Any };
        public CodeDescription YearGroupAny { get; } = new CodeDescription { Code = SIMSData.Any };
        public CodeDescription HouseAny { get; } = new CodeDescription { Code = SIMSData.Any };
        public CodeDescription TierAny { get; } = new CodeDescription { Code = SIMSData.Any };

        /// <summary>"Current" leaves out leavers, "Any" keeps them; then surname, forename, registration
        /// group and year group filters (house and tier are not in the data).</summary>
        public StudentSummarys GetStudents(string status, string surname, string forename, string regGroup, string yearGroup, string house, string tier, DateTime date, bool photos)
        {
            StudentSummarys students = new StudentSummarys();
            foreach (DataRow row in SIMSData.Rows("Students"))
            {
                if ((status == "Current" && SIMSData.Bool(row, "IsLeaver")) || !SIMSData.Match(surname, SIMSData.Str(row, "Surname"))
                    || !SIMSData.Match(forename, SIMSData.Str(row, "Forename")) || !SIMSData.Match(regGroup, SIMSData.Str(row, "RegGroup"))
                    || !SIMSData.Match(yearGroup, SIMSData.Str(row, "YearGroup")))
                    continue;
                students.Add(new StudentSummary
                {
                    ID = SIMSData.Int(row, "ID"), Forename = SIMSData.Str(row, "Forename"), ChosenName = SIMSData.Str(row, "ChosenName"),
                    LegalSurname = SIMSData.Str(row, "LegalSurname"), Surname = SIMSData.Str(row, "Surname"),
                    YearGroup = SIMSData.Str(row, "YearGroup"), Photo = StudentSummary.PhotoOf(row)
                });
            }
            return students;
        }
    }

    public class EditStudentInformation
    {
        public Student Student { get; private set; }

        /// <summary>Leaves Student null when no pupil has the id.</summary>
        public void Load(IIDEntity person, DateTime date)
        {
            DataRow row = SIMSData.Rows("Students").FirstOrDefault(r => SIMSData.Int(r, "ID") == person.ID);
            Student = row == null ? null : new Student
            {
                ID = person.ID, IsLeaver = SIMSData.Bool(row, "IsLeaver"),
                DateOfBirth = SIMSData.Date(row, "DateOfBirth"), DateOfAdmission = SIMSData.Date(row, "DateOfAdmission"),
                Forename = SIMSData.Str(row, "Forename"), ChosenName = SIMSData.Str(row, "ChosenName"), MiddleName = SIMSData.Str(row, "MiddleName"),
                LegalSurname = SIMSData.Str(row, "LegalSurname"), Surname = SIMSData.Str(row, "Surname"),
                UPN = SIMSData.Str(row, "UPN"), AdmissionNumber = SIMSData.Str(row, "AdmissionNumber"), Addressee = SIMSData.Str(row, "Addressee"),
                Gender = SIMSData.Str(row, "Gender"), DFESEnrolmentStatus = SIMSData.Str(row, "EnrolmentStatus"),
                RegGroup = new RegistrationGroup { BaseGroupID = SIMSData.Int(row, "RegGroupID"), ShortName = SIMSData.Str(row, "RegGroup") },
                YearGroup = CodeDescription.Of(SIMSData.Str(row, "YearGroup")), Photo = StudentSummary.PhotoOf(row),
                AddressCollection = SIMSData.Rows("PersonAddresses").Where(a => SIMSData.Int(a, "PersonID") == person.ID).Select(a => new PersonAddress
                {
                    ID = SIMSData.Int(a, "ID"), Apartment = SIMSData.Str(a, "Apartment"), HouseName = SIMSData.Str(a, "HouseName"),
                    HouseNumber = SIMSData.Str(a, "HouseNumber"), Street = SIMSData.Str(a, "Street"), District = SIMSData.Str(a, "District"),
                    Town = SIMSData.Str(a, "Town"), County = SIMSData.Str(a, "County"), Postcode = SIMSData.Str(a, "Postcode"),
                    Country = CodeDescription.Of(SIMSData.Str(a, "Country"))
                }).ToList()
            };
        }
    }

    public class EditStudentInformationReadOnly : EditStudentInformation
    {
    }

    public enum EmployeeFilter
    {
        AllEmployees,
        Support,
        TeacherAllRoles,
        Surname
    }

    public class BrowseEmployee : IDisposable
    {
        public List<EmployeeSummary> Employees { get; } = new List<EmployeeSummary>();

        public void Load(EmployeeFilter filter, string surname, string forename, string code, string role, string post, bool photos, DateTime date)
        {
            Load(filter, surname, forename, code, role, post, SIMSData.Any, photos, date);
        }

        /// <summary>Support is staff who are not teachers (the Teacher column), TeacherAllRoles the teachers;
        /// Surname filters by the surname given. With photos the items are EmployeePhotoSummary.</summary>
        public void Load(EmployeeFilter filter, string surname, string forename, string code, string role, string post, string other, bool photos, DateTime date)
        {
            Employees.Clear();
            foreach (DataRow row in SIMSData.Rows("Staff"))
            {
                bool teacher = SIMSData.Bool(row, "Teacher");
                if ((filter == EmployeeFilter.Support && teacher) || (filter == EmployeeFilter.TeacherAllRoles && !teacher)
                    || (filter == EmployeeFilter.Surname && !SIMSData.Match(surname, SIMSData.Str(row, "Surname"))))
                    continue;
                EmployeeSummary employee = photos ? new EmployeePhotoSummary { Photo = StudentSummary.PhotoOf(row) } : new EmployeeSummary();
                employee.ID = SIMSData.Int(row, "ID");
                employee.EmployeeCode = SIMSData.Str(row, "EmployeeCode");
                employee.Title = SIMSData.Str(row, "Title");
                employee.Forename = SIMSData.Str(row, "Forename");
                employee.ChoosenName = SIMSData.Str(row, "ChosenName");
                employee.Surname = SIMSData.Str(row, "Surname");
                employee.LegalSurname = SIMSData.Str(row, "LegalSurname");
                employee.Gender = SIMSData.Str(row, "Gender");
                Employees.Add(employee);
            }
        }

        public void Dispose()
        {
            Employees.Clear();
        }
    }

    public class EditEmployee
    {
        public Employee Employee { get; private set; }

        public void Load(int id, DateTime date)
        {
            DataRow row = SIMSData.Rows("Staff").FirstOrDefault(r => SIMSData.Int(r, "ID") == id);
            Employee = row == null ? null : new Employee { NINumber = SIMSData.Str(row, "NINumber"), DateOfBirth = SIMSData.Date(row, "DateOfBirth") };
        }
    }
}
