/*
 * Outcomes of a verification run; Undefined is 0, so an unset field reads as Undefined, and the
 * rest count up from 1.
 */
namespace SharedDatabase
{

    /// <summary>
    /// Represents result of verification process.
    /// </summary>
    public enum VerifState
    {
        Undefined = 0,

        SNisMissing,

        SNisInvalid,

        NoRecordAtAll,

        VerificationIsDisabled,

        NoVerificationForThisProcess,

        VerificationPassed,

        VerificationFailed,

        TracingDBReadOrWriteFailed,

        PrintingFailed,
    }
}
