namespace SharedDatabase.Entities
{
    /// <summary>
    /// Represents state of an order.
    /// </summary>
    public enum OrderState : sbyte
    {
        /// <summary>
        /// New order.
        /// </summary>
        New,

        /// <summary>
        /// Active order.
        /// </summary>
        Active,

        /// <summary>
        /// Finished order.
        /// </summary>
        Finished,

        /// <summary>
        /// Total count of enums.
        /// </summary>
        Count
    }
}
