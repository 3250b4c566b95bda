namespace SharedDatabase
{

    /// <summary>
    /// Represents code form of location.
    /// </summary>
    public enum CodeLocation
    {
        /// <summary>
        /// Pallet.
        /// </summary>
        OnPallet,

        /// <summary>
        /// Part.
        /// </summary>
        OnPart,

        /// <summary>
        /// Total count of enums.
        /// </summary>
        Count
    }
}
