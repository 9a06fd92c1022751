/*
 * Wraps a SIMS result record, either a general result or a marksheet result, by copying its ID,
 * student ID, aspect ID, value and date into private fields. Each string reference is the school
 * reference with the numeric ID appended, worked out once at construction.
 */
using System;
using SIMS.Entities;
using WelsaNo;

namespace LanvaRa.Assessment
{
public class Result
{ // RSLT
    int id;
    int studentID;
    int gradeID;
    int resultsetID;
    int aspectID;
    int moduleID;

    public string IDReference { get { return idReference; } }
    public string AspectReference { get { return aspectRef; } }
    public string ResultValue { get { return value; } }
    public DateTime ResultDate { get { return date; } }
    public string StudentRef { get { return studentRef; } }
    public int StudentId { get { return studentID; } }

    string idReference = string.Empty;
    string studentRef = string.Empty;
    string gradeRef = string.Empty;
    string resultsetRef = string.Empty;
    string aspectRef = string.Empty;
    string moduleRef = string.Empty;
    string value = string.Empty;
    DateTime date = DateTime.MinValue;

    /// <summary>
    /// An empty Result keeps every string empty, every ID 0 and the date at DateTime.MinValue.
    /// </summary>
    public Result()
    {
    }

    public Result(SIMS.Entities.Result result)
    {
        id = result.ResultID;
        // All three references use the same prefix: for example, a school reference of "AB" and
        // ResultID 17 give "AB17", and StudentID 17 would also give "AB17".
        idReference = School.Get().SchoolReference() + id.ToString();

        studentID = result.StudentID;
        studentRef = School.Get().SchoolReference() + studentID.ToString();

        aspectID = result.AspectID;
        aspectRef = School.Get().SchoolReference() + aspectID.ToString();

        value = result.ResultValue;

        date = result.ResultDate;
    }

    /// <summary>
    /// The body matches the constructor above field for field, so a field added to one also has to
    /// be added to the other.
    /// </summary>
    public Result(SIMS.Entities.ASMMarksheetResult result)
    {
        id = result.ResultID;
        idReference = School.Get().SchoolReference() + id.ToString();

        studentID = result.StudentID;
        studentRef = School.Get().SchoolReference() + studentID.ToString();

        aspectID = result.AspectID;
        aspectRef = School.Get().SchoolReference() + aspectID.ToString();

        value = result.ResultValue;

        date = result.ResultDate;
    }
}
}
