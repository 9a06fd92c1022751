/*
 * Holds a timetable period's name and derives its reference on each read from the school prefix
 * and its id.
 */
using System;

namespace LanvaRa.Timetable
{
    public class Period
    {
        #region vars
        private int id;
        private string name = String.Empty;
        #endregion

        #region Lets
        public int ID
        {
            get { return id; }
        }
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
        /// <summary>
        /// Period 3, for example, gives the school prefix followed by 3.
        /// </summary>
        public string Reference
        {
            get { return WelsaNo.School.Get().SchoolReference() + this.id.ToString(); }
        }
        #endregion

        #region default constructor
        public Period()
        { }
        #endregion
    }
}
