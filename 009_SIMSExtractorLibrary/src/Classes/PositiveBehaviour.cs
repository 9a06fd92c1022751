/*
 * Same shape as NegativeBehaviour but kept in Global's separate PositiveBehaviourList, so the two
 * kinds never share a list.
 */
namespace SIMSExtractorLibrary.Classes
{
    public class PositiveBehaviour
    {
        private string behaviourId = "";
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
        /// Both values are stored unchecked; a null behaviour id replaces the empty default.
        /// </summary>
        public PositiveBehaviour(string behaviourId, int studentId)
        {
            this.behaviourId = behaviourId;
            this.studentId = studentId;
        }
    }
}
