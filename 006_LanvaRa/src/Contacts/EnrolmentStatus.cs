namespace LanvaRa.Contacts
{

    /// <summary>
    /// Describes the enrolment status of a pupil.
    /// </summary>
    public enum EnrolmentStatus
    {
        /// <summary>
        /// Single
        /// </summary>
        SingleRegistration,

        /// <summary>
        /// Dual
        /// </summary>
        DualRegistration,

        /// <summary>
        /// Guest
        /// </summary>
        Guest,

        /// <summary>
        /// Not set
        /// </summary>
        NotSet,
    }
}
