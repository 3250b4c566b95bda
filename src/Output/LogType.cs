namespace SharedDatabase.Output
{
    // specific logs from older versions of CoolPad/MPManager
    /// <summary>
    /// Represents specific logs from older versions of CoolPad/MPManager.
    /// </summary>
    public enum LogType
    {
        /// <summary>
        /// Log types are numbered by position; reordering changes the stored meaning of existing
        /// values.
        /// </summary>
        Just_Q3Q2Q1,

        Just_Q3Q2Q1_Alt,

        Just_Q3Q2adjQ1,

        Just_Q3Q2adjQ1_Alt,

        JustA0A4_Q3Q2adjQ1,

        VALVANIX,

        VALVANIX_wo_Q2,

        Lordetro,

        Lordetro_smart,

        Lordetro_Repeatability,

        Lordetro_EMP_DN15,

        Lordetro_EMP_DN20,

        Lordetro_EMP_DN32,

        Lordetro_EMP_DN40,

        Greece,

        S620,

        S620_Alt,

        S620_Kiwa,

        /// <summary>
        /// None comes after Count, so its value equals Count plus one and it is not included in any
        /// loop up to Count.
        /// </summary>
        Count,
        None
    }
}
