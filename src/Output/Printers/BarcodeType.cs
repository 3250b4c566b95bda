namespace SharedDatabase.Output.Printers
{
    /// <summary>
    /// Represents type of printer barcode.
    /// </summary>
    public enum BarcodeType
    {
        /// <summary>
        /// None is zero and so the default for an unset barcode type; Count is the number of types
        /// before it.
        /// </summary>
        None,

        Code_128_Horizontally,

        Code_128_Vertically,

        QR_Code,

        Count
    }
}
