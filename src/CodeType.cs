/*
 * Lists the kinds of code a value can be checked against, each tagged with a Common.Description
 * text; Count stays last, so its value, 9, equals the number of kinds before it.
 */
using System.Linq;

namespace SharedDatabase
{
    /// <summary>
    /// Represents type of code.
    /// </summary>
    public enum CodeType
    {
        /// <summary>
        /// Values follow declaration order from 0, so inserting a member shifts every later value
        /// and Count.
        /// </summary>
        [Common.Description("No check")]
        UniqueNr,

        [Common.Description("8-chars, first 3 ch = last 3 ch of SAP nr")]
        FlowtubeNr,

        [Common.Description("20-chars, first 8 ch = SAP nr")]
        FlowtubeNrLU,

        [Common.Description("Batch number")]
        BatchNr,
        [Common.Description("Batch number containing part SAP nr")]
        BatchNrContainingPartName,

        [Common.Description("Month in form MMYY, 4 digits")]
        DateMMYY,

        [Common.Description("Quality check")]
        QualityCheck,

        [Common.Description("Valid purchase order from a DB")]
        PO,

        [Common.Description("Silicon")]
        Silicon,

        /// <summary>
        /// Represents a total count of enums.
        /// </summary>
        Count
    }
}
