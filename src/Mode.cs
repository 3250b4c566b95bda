namespace SharedDatabase
{
    /// <summary>
    /// Represents global mode.
    /// </summary>
    public enum Mode
    {
        /// <summary>
        /// Production mode, i.e. no conditioning run, economized flow rates according to Measurement Canada.
        /// </summary>
        Production,

        /// <summary>
        /// Test mode, i.e. additional conditioning run, no restrictions regarding flow rates.
        /// </summary>
        Test,

        /// <summary>
        /// Production mode of Leitungsunternehmen (LU).
        /// </summary>
        ProductionLU,

        /// <summary>
        /// Test mode of Leitungsunternehmen (LU).
        /// </summary>
        TestLU,

        /// <summary>
        /// For internal use.
        /// </summary>
        NoWritesToDB, // for PTB line use this to suppress writes to DB

        /// <summary>
        /// For internal use.
        /// </summary>
        Debug,

        /// <summary>
        /// Total count of enums.
        /// </summary>
        Count
    }
}
