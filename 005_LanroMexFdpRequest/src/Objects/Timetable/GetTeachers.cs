/*
 * Request data for teachers, narrowed by a student id tagged "student" or a class id tagged
 * "class"; both ints default to 0.
 */
using LanroMex.Api.Request.Attributes;
using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Timetable
{
    public class GetTeachers : Base
    {
        [Parameter("student")]
        public int StudentId { get; set; }

        [Parameter("class")]
        public int ClassId { get; set; }
    }
}
