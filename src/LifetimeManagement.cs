namespace SharedDatabase
{

    /// <summary>
    /// Represents lifetime management of records in a database.
    /// </summary>
    public enum LifetimeManagement
    {
        /// <summary>
        /// Keep at least as much tracing/protocol records as necessary for the age of certified water meter ranging from 5...6 years.
        /// </summary>
        None,

        /// <summary>
        /// Remove tracing/protocol records when they're older than one year.
        /// </summary>
        OneYear,

        /// <summary>
        /// Total count of enums.
        /// </summary>
        Count
    }
}
