using LanroMex.Api.Request.Attributes;
using LanroMex.Api.Request.Objects;

namespace LanroMex.Fdp.Request.Objects.Timetable
{
    /// <summary>
    /// Request data for the timetable classes call; each property is sent under the form field
    /// named in its Parameter attribute.
    /// </summary>
    public class GetClasses : Base
    {
        ///<summary>
        ///Only return a Teachers classes
        ///</summary>
        [Parameter("teacher")]
        public int TeacherId { get; set; }

        ///<summary>
        ///Only return a Students classes
        ///</summary>
        [Parameter("student")]
        public int StudentId { get; set; }
    }
}
