/*
 * Request data for subjects, narrowed by an optional int student id sent as "student".
 */
using LanroMex.Api.Request.Attributes;
using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Timetable
{
    public class GetSubjects : Base
    {
        [Parameter("student")]
        public int StudentId { get; set; }
    }
}
