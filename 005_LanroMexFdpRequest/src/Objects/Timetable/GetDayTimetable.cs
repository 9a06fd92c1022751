/*
 * Request data for one day's timetable, optionally narrowed to a single teacher or a single
 * student by int id.
 */
using LanroMex.Api.Request.Attributes;
using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Timetable
{
    public class GetDayTimetable : Base
    {
        [Parameter("teacher")]
        public int TeacherId { get; set; }

        [Parameter("student")]
        public int StudentId { get; set; }
    }
}
