using System.Collections.Generic;
using System.Data.SqlClient;
using SIMS.Processes;

namespace LanvaRa.Timetable
{
    /// <summary>
    /// Singleton class that returns the lesson codes from SIMS
    /// </summary>
    public class Lessons
    {
        private static Lessons lessons;

        private Lessons() { }

        /// <summary>
        /// Holds no state, so the lazy singleton only saves an allocation.
        /// </summary>
        public static Lessons Get()
        {
            if (lessons == null)
            {
                lessons = new Lessons();
            }
            return lessons;
        }

        /// <summary>
        /// Returns the lesson codes as wrapped classes
        /// </summary>
        /// <returns></returns>
        public List<LessonCode> GetLessonCodes()
        {
            // A new cache process is created on every call, so each call goes back to SIMS and
            // returns a fresh list.
            List<LessonCode> lessonCodes = new List<LessonCode>();
            AttendanceCacheProcess ap = new AttendanceCacheProcess();
            foreach (SIMS.Entities.SessionCode lessonCode in ap.GetAllLessonCodes())
            {
                lessonCodes.Add(new LessonCode(lessonCode));
            }
            return lessonCodes;
        }
    }
}
