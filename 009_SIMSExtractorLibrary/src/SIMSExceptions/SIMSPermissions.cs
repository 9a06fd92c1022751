/*
 * Permission levels as bit flags, which can be combined.
 */
using System;

namespace SIMSExtractorLibrary.SIMSExceptions
{
    /// <summary>
    /// ThirdPartyReporting is zero, meaning no bits set.
    /// </summary>
    [Flags]
    public enum SIMSPermissions { ThirdPartyReporting = 0, AssessmentCoOrdinator = 1, SchoolAdministrator = 2, SystemManager = 4 };
}
