namespace SharedDatabase.Output
{

    /// <summary>
    /// Represents flow range.
    /// </summary>
    public enum Range
    {
        /// <summary>
        /// Undefined is zero and so the default value of an unset field.
        /// </summary>
        Undefined,

        R90_100,

        R95_105,

        R100_110
    }
}
