namespace SharedDatabase
{

    /// <summary>
    /// Represents means of code input.
    /// </summary>
    public enum CodeForm
    {
        /// <summary>
        /// Barcode scanner.
        /// </summary>
        [Common.Description("Barcode scanner")]
        Barcode,

        /// <summary>
        /// QR code scanner.
        /// </summary>
        [Common.Description("QR code scanner")]
        QRCode,

        /// <summary>
        /// Code form of keyboard input.
        /// </summary>
        [Common.Description("Keyboard")]
        Keyboard,

        /// <summary>
        /// OK/NOK manual entry.
        /// </summary>
        [Common.Description("OK/NOK manual entry")]
        OkNok,

        /// <summary>
        /// Complete S/N found in DB taking PO and Date Code as a key.
        /// </summary>
        [Common.Description("Complete S/N from DB")]
        SerialNr,

        /// <summary>
        /// Taking the S/N from camera.
        /// </summary>
        [Common.Description("Camera")]
        Camera,

        /// <summary>
        /// Taking the S/N from scale (Mass).
        /// </summary>
        [Common.Description("Scale (mass)")]
        Scale,

        /// <summary>
        /// Taking the S/N from a generator printer.
        /// </summary>
        [Common.Description("S/N generator/printer")]
        SNGenerator,

        /// <summary>
        /// Taking the S/N from a data stream device, for instance S640, S300 or KMR.
        /// </summary>
        [Common.Description("S640 datastream")]
        DataStream,

        /// <summary>
        /// (spare 2).
        /// </summary>
        [Common.Description("(spare 2)")]
        Spare2,

        /// <summary>
        /// (spare 3).
        /// </summary>
        [Common.Description("(spare 3)")]
        Spare3,

        /// <summary>
        /// Total count of enumerations.
        /// </summary>
        Count
    }
}
