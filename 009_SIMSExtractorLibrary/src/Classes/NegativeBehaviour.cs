/*
 * Links one negative behaviour record id to a numeric student id; instances are stored in Global's
 * NegativeBehaviourList.
 */
namespace SIMSExtractorLibrary.Classes
{
    public class NegativeBehaviour
    {
        private string behaviourId = string.Empty;
        private int studentId = 0;

        public string BehaviourId
        {
            get
            {
                return this.behaviourId;
            }
            set
            {
                this.behaviourId = value;
            }
        }

        public int StudentId
        {
            get
            {
                return this.studentId;
            }
            set
            {
                this.studentId = value;
            }
        }

        /// <summary>
        /// There is no parameterless constructor, so both values must be given up front; neither is
        /// checked, and the properties can still overwrite them later.
        /// </summary>
        public NegativeBehaviour(string behaviourId, int studentId)
        {
            this.behaviourId = behaviourId;
            this.studentId = studentId;
        }
    }
}
