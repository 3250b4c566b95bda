using System.Linq;

namespace SharedDatabase.Entities
{
    /// <summary>
    /// Test result code type as 32-bit field.
    /// </summary>
    public enum ResultCode : int
    {
        /// <summary>
        /// When value is set to 0 nothing is defined and no failure is found.
        /// </summary>
        None = 0,

        /// <summary>
        /// 16-bit field.
        /// </summary>
        Bit16 = 1 << 16,

        /// <summary>
        /// 17-bit field.
        /// </summary>
        Bit17 = 1 << 17,

        /// <summary>
        /// 18-bit field.
        /// </summary>
        Bit18 = 1 << 18,

        /// <summary>
        /// 19-bit field.
        /// </summary>
        Bit19 = 1 << 19,

        /// <summary>
        /// Mask for four bits 16...19 where RFID error code is defined.
        /// </summary>
        RfidErrorCodeMask = (0xF << 16),

        /// <summary>
        /// 20-bit field.
        /// </summary>
        Bit20 = 1 << 20,

        /// <summary>
        /// 21-bit field.
        /// </summary>
        Bit21 = 1 << 21,

        /// <summary>
        /// 22-bit field.
        /// </summary>
        Bit22 = 1 << 22,

        /// <summary>
        /// 23-bit field.
        /// </summary>
        Bit23 = 1 << 23,

        /// <summary>
        /// Mask for four bits 20...23 where RFID error test ID is defined.
        /// </summary>
        RfidErrorTestIdMask = (0xF << 20),

        /// <summary>
        /// 24-bit field indicates that no data from FIT device at whole test running.
        /// </summary>
        MissingOptoData = 1 << 24,

        /// <summary>
        /// 25-bit field indicates that data from FIT device available for reference flow > 0, but missed at reference flow == 0 while testing.
        /// </summary>
        OptoDataWithZeroFlow = 1 << 25,

        /// <summary>
        /// Mask for two bits 24...25 where FIT error code is defined.
        /// </summary>
        OptoErrorCodeMask = (0x3 << 24),

        /// <summary>
        /// 26-bit field.
        /// </summary>
        Bit26 = 1 << 26,

        /// <summary>
        /// 27-bit field.
        /// </summary>
        Bit27 = 1 << 27,

        /// <summary>
        /// 28-bit field.
        /// </summary>
        Bit28 = 1 << 28,

        /// <summary>
        /// 29-bit field.
        /// </summary>
        Bit29 = 1 << 29,

        /// <summary>
        /// 30-bit field.
        /// </summary>
        Bit30 = 1 << 30,

        /// <summary>
        /// 31-bit field.
        /// </summary>
        Bit31 = 1 << 31
    }
}
