namespace SharedDatabase
{

    /// <summary>
    /// Represents release status of a process.
    /// </summary>
    public enum ReleaseStatus
    {
        /// <summary>
        /// Workflows being processed or generated for the test division.
        /// </summary>
        In_preparation,

        /// <summary>
        /// Workflows still in preparation for the test division, but now "frozen".
        /// </summary>
        ToBeApproved,

        /// <summary>
        /// Workflows previously in "ToBeApproved" which have been accepted and approved by HQ.
        /// </summary>
        ReleasedActive,

        /// <summary>
        /// Workflows previously in "ToBeApproved" which haven't been accepted and approved by HQ.
        /// </summary>
        Released,

        /// <summary>
        /// Workflows which have been deactivated.
        /// </summary>
        Deactivated,
        /// <summary>
        /// Separator sits before Count, so Count is one more than the number of real statuses;
        /// loops up to Count also visit Separator.
        /// </summary>
        Separator,

        /// <summary>
        /// Represents total count of enums.
        /// </summary>
        Count
    }
}
