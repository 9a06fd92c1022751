/*
 * Sets up the diary table, DtDiary shown as Diary, with seven text columns. The element names
 * written to XML are the constants' string values, such as Class_Group_ID and Lecturer1, not the
 * constant identifiers.
 */
namespace MISExtractor.Groups
{
    public abstract class MISDiary : Group
    {
        protected const string ID = "Class_Group_ID";
        protected const string USER_ID = "Class_Group_Name";
        protected const string DESCRIPTION = "Class_Group_Code";
        protected const string EVENT_TYPE = "Lecturer1";
        protected const string CATEGORY = "Lecturer2";
        protected const string START_DATE = "Start_Date";
        protected const string END_DATE = "End_Date";

        public MISDiary()
            : base("DtDiary", "Diary")
        {
            this.groupTable.Columns.Add(ID);
            this.groupTable.Columns.Add(USER_ID);
            this.groupTable.Columns.Add(DESCRIPTION);
            this.groupTable.Columns.Add(EVENT_TYPE);
            this.groupTable.Columns.Add(CATEGORY);
            this.groupTable.Columns.Add(START_DATE);
            this.groupTable.Columns.Add(END_DATE);
        }
    }
}
