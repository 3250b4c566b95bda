namespace SharedDatabase.Output
{

    /// <summary>
    /// Represents table lines.
    /// </summary>
    public enum TableLines
    {
        /// <summary>
        /// None is zero and so the default when no lines are chosen.
        /// </summary>
        None,

        FirstAndLast,

        FirstSecondAndLast,

        All
    }
}
