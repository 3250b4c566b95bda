/*
 * Holds a production order's settings and presents 20 of them as an indexed parameter set for
 * editing. Index i means the same field in ParamName, ToString(int), ValidateParam and
 * UpdateParam, following the order of the paramNames array. Callers are expected to validate text
 * with ValidateParam before passing it to UpdateParam, because UpdateParam parses numbers without
 * checking them. The BaseNr and CurrentNr counters are not indexed parameters; only CopyContentTo,
 * Equals and Clone handle them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using SharedDatabase.Resources;

namespace SharedDatabase.Entities
{
    /// <summary>
    /// For Order Info form viewmodel
    /// </summary>
    public class OrderInfo : Common.IParamsProvider, Common.IOrderInfo {
#region persistent fields
        /// <summary>
        /// The setter is protected. Neither CopyContentTo nor Equals uses Id, and a clone keeps the
        /// default 0.
        /// </summary>
        public virtual int Id { get; protected set; }

        public virtual string POName { get; set; }

        public virtual sbyte POState { get; set; }

        public virtual string Workflow { get; set; }

        public virtual string TestProcedure { get; set; }

        public virtual string VariantCode { get; set; }

        public virtual string VacoDescription { get; set; }

        public virtual string MadeInText { get; set; }

        public virtual int Year { get; set; }

        public virtual string ModuleParam { get; set; }

        public virtual string LaserMarking { get; set; }

        public virtual string Packing { get; set; }

        public virtual int PiecesCount { get; set; }

        public virtual string SNPrefix { get; set; }

        public virtual int SNFirst { get; set; }

        public virtual int SNDigitsCount { get; set; }

        public virtual string SNSuffix { get; set; }

        public virtual string RAPrefix { get; set; }

        public virtual int RAFirst { get; set; }

        public virtual string RASuffix { get; set; }

        public virtual string Remark { get; set; }

        /// <summary>
        /// The five BaseNr and seven Current* counters are outside the parameter list.
        /// CopyContentTo and Equals include them only when visibleOnly is false.
        /// </summary>
        public virtual int BaseNr1 { get; set; }

        public virtual int BaseNr2 { get; set; }

        public virtual int BaseNr3 { get; set; }

        public virtual int BaseNr4 { get; set; }

        public virtual int BaseNr5 { get; set; }

        public virtual int CurrentPcsCount { get; set; }

        public virtual int CurrentSN { get; set; }

        public virtual int CurrentRA { get; set; }

        public virtual int CurrentNr1 { get; set; }

        public virtual int CurrentNr2 { get; set; }

        public virtual int CurrentNr3 { get; set; }

        public virtual int CurrentNr4 { get; set; }

        public virtual int CurrentNr5 { get; set; }
#endregion

        /// <summary>
        /// The position of each name sets the parameter index 0 to 19. Inserting an entry shifts
        /// all later indices, so every switch in ToString(int), UpdateParam and ValidateParam must
        /// change to match. The names are built from Strings values each time an instance is
        /// created.
        /// </summary>
        string[] paramNames = new string[] { Strings.Order, Strings.State, Strings.Workflow, Strings.Test_procedure, Strings.Variant_code,       
            Strings.Variant_description, Strings.Made_in_text, Strings.Year_of_calibration, Strings.Module_parameter, Strings.Laser_marking, Strings.Packing,
            Strings.Pieces_count, Strings.Serial_nr + " " + Strings.prefix, Strings.Serial_nr + " " + Strings.first, Strings.Serial_nr + " " + Strings.digits_count, Strings.Serial_nr + " " + Strings.suffix,
            Strings.Radio_address + " " + Strings.prefix, Strings.Radio_address + " " + Strings.first, Strings.Radio_address + " " + Strings.suffix,
            Strings.Remark};

        public OrderInfo() {
            POName = String.Empty;
            // The order name is empty, and InitializeAll sets the other text fields and the state.
            InitializeAll();
        }

        public OrderInfo(string orderName) {
            POName = orderName;
            InitializeAll();
        }

        /// <summary>
        /// Resets the text fields to empty, the state to New and Year to the current calendar year.
        /// PiecesCount, SNFirst, SNDigitsCount, RAFirst and the counters are not touched, so they
        /// keep their current values, which are 0 on a new object.
        /// </summary>
        public virtual void InitializeAll() {
            POState = (sbyte)OrderState.New;
            Workflow = String.Empty;
            TestProcedure = String.Empty;
            VariantCode = String.Empty;
            VacoDescription = String.Empty;
            MadeInText = String.Empty;
            Year = DateTime.Now.Year;
            ModuleParam = String.Empty;
            LaserMarking = String.Empty;
            Packing = String.Empty;
            SNPrefix = String.Empty;
            SNSuffix = String.Empty;
            RAPrefix = String.Empty;
            RASuffix = String.Empty;
            Remark = string.Empty;
        }

        public virtual XmlSerializer GetSerializer() {
            return null;
        }

        public virtual string ComponentName { get { return POName; } }

        public virtual string ParamName(int i) {
            // An index outside 0 to 19 throws IndexOutOfRangeException from the array access.
            return paramNames[i];
        }

        public virtual int ParamsCount() {
            return paramNames.Length;
        }

        /// <summary>
        /// Only index 1, the state, offers a fixed list of choices. Every other index returns null,
        /// meaning free text.
        /// </summary>
        public virtual ICollection<string> ParamValues(int i) {
            var ss = new List<string>();
            switch (i) {
            case 1:
                // Lists every state from New up to but not including the Count sentinel, so adding a
                // state before Count also makes it valid in ValidateParam.
                for (OrderState state = OrderState.New; state < OrderState.Count; ++state)
                    ss.Add(state.ToString());
                return ss;
            default:
                return null;            // all params have no choice
            }
        }

        public virtual string ToString(int i) {
            switch (i) {
            case 0: return POName;
            // POState holds an OrderState value cast to sbyte, so it is cast back to print the
            // enum name.
            case 1: return ((OrderState)POState).ToString();
            case 2: return Workflow;
            case 3: return TestProcedure;
            case 4: return VariantCode;
            case 5: return VacoDescription;
            case 6: return MadeInText;
            case 7: return Year.ToString();
            case 8: return ModuleParam;
            case 9: return LaserMarking;
            case 10: return Packing;
            case 11: return PiecesCount.ToString();
            case 12: return SNPrefix;
            case 13: return SNFirst.ToString();
            case 14: return SNDigitsCount.ToString();
            case 15: return SNSuffix;
            case 16: return RAPrefix;
            case 17: return RAFirst.ToString();
            case 18: return RASuffix;
            case 19: return Remark;
            }
            // Any index outside 0 to 19 falls through to this summary line. Example: order "123",
            // 5 pieces, workflow "W", procedure "P", variant "V" and an empty remark give
            // "order=123 pcs=5 wflow=W proc=P vaco=V remark=".
            return String.Format("order={0} pcs={1} wflow={2} proc={3} vaco={4} remark={5}", POName, PiecesCount, Workflow, TestProcedure, VariantCode, Remark);
        }

        /// <summary>
        /// Returns Upd after storing any recognised index, and None for any other index without
        /// changing anything.
        /// </summary>
        public virtual Common.CfgUpdateFlags UpdateParam(int i, string str) {
            switch (i) {
            case 0:
                POName = str;
                break;
            case 1:
                // Any text other than the New or Active names becomes Finished, so an unknown
                // state is stored silently.
                POState = str == OrderState.New.ToString() ? (sbyte)OrderState.New :
                    str == OrderState.Active.ToString() ? (sbyte)OrderState.Active : (sbyte)OrderState.Finished;
                break;
            case 2:
                Workflow = str;
                break;
            case 3:
                TestProcedure = str;
                break;
            case 4:
                VariantCode = str;
                break;
            case 5:
                VacoDescription = str;
                break;
            case 6:
                MadeInText = str;
                break;
            case 7:
                // Indices 7, 11, 13, 14 and 17 use int.Parse, which throws FormatException on
                // non-numeric text and OverflowException on values beyond the int range.
                Year = int.Parse(str);
                break;
            case 8:
                ModuleParam = str;
                break;
            case 9:
                LaserMarking = str;
                break;
            case 10:
                Packing = str;
                break;
            case 11:
                PiecesCount = int.Parse(str);
                break;
            case 12:
                SNPrefix = str;
                break;
            case 13:
                SNFirst = int.Parse(str);
                break;
            case 14:
                SNDigitsCount = int.Parse(str);
                break;
            case 15:
                SNSuffix = str;
                break;
            case 16:
                RAPrefix = str;
                break;
            case 17:
                RAFirst = int.Parse(str);
                break;
            case 18:
                RASuffix = str;
                break;
            case 19:
                Remark = str;
                break;
            default:
                return Common.CfgUpdateFlags.None;
            }
            return Common.CfgUpdateFlags.Upd;
        }

        public virtual bool ValidateParam(int i, string str, out string message) {
            // A successful check returns true and leaves message empty. A failed check returns
            // false with a message naming the problem.
            message = String.Empty;
            int val;
            switch (i) {
            case 0: //" order up to 10 digits but not empty )":
                // Example: "1234567890" passes both checks. "12345678901" fails the length check.
                // "0" and "-5" pass the length check but fail the positive-number check.
                if (str.Length < 1 || str.Length > 10) {
                    message = "Order must have up to 10 digits";
                    return false;
                }
                long orderNr;
                if (!long.TryParse(str, out orderNr) || orderNr <= 0) {
                    message = "Order must be a positive integer number up to 9999999999";
                    return false;
                }
                return true;
            case 1:
                // Requires an exact, case-sensitive match with one of the OrderState names that
                // ParamValues(1) lists.
                if (ParamValues(i).Contains(str))
                    return true;
                break;
            case 2:
            case 3:
            case 9:
            case 10:
                // Workflow, test procedure, laser marking and packing must not be null or empty.
                if (!string.IsNullOrEmpty(str))
                    return true;
                message = string.Format(Strings._0_should_not_be_empty, ParamName(i));
                return false;
            case 4:
            case 5:
            case 6:
            case 8:
                // Variant code, description, made-in text and module parameter may be empty but
                // not null.
                if (str != null)        // may be empty
                    return true;
                message = string.Format("Should not be null", ParamName(i));
                return false;
            case 7:
                // Both bounds are exclusive: 2020 and 2099 are rejected, while 2021 through 2098
                // are accepted.
                if (int.TryParse(str, out val) && val > 2020 && val < 2099)
                    return true;
                break;

            case 11:
            case 14:
                // Pieces count and serial-number digit count must parse as integers of at least 1.
                if (int.TryParse(str, out val) && val > 0)
                    return true;
                break;

            case 12:
            case 15:
            case 16:
            case 18:
            case 19:
                // Prefixes, suffixes and the remark accept any value, including null.
                return true;
            case 13:
            case 17:
                // The first serial number and the first radio address may be 0 or higher.
                if (int.TryParse(str, out val) && val >= 0)
                    return true;
                break;

            default:
                message = "Invalid index";
                return false;
            }
            // Every case that breaks out of the switch ends here with the shared "Invalid" message
            // for that parameter name.
            message = string.Format(Strings.Invalid_0, ParamName(i));
            return false;
        }
        /// <summary>
        /// Writes into an existing object without touching its Id. Passing visibleOnly true copies
        /// only the 20 indexed parameters and leaves the destination's counters as they were.
        /// </summary>
        public virtual void CopyContentTo(OrderInfo dest, bool visibleOnly = false) {
            dest.POName = POName;
            dest.POState = POState;
            dest.Workflow = Workflow;
            dest.TestProcedure = TestProcedure;
            dest.VariantCode = VariantCode;
            dest.VacoDescription = VacoDescription;
            dest.MadeInText = MadeInText;
            dest.Year = Year;
            dest.ModuleParam = ModuleParam;
            dest.LaserMarking = LaserMarking;
            dest.Packing = Packing;
            dest.PiecesCount = PiecesCount;
            dest.SNPrefix = SNPrefix;
            dest.SNFirst = SNFirst;
            dest.SNDigitsCount = SNDigitsCount;
            dest.SNSuffix = SNSuffix;
            dest.RAPrefix = RAPrefix;
            dest.RAFirst = RAFirst;
            dest.RASuffix = RASuffix;
            dest.Remark = Remark;
            if (!visibleOnly) {
                dest.BaseNr1 = BaseNr1;
                dest.BaseNr2 = BaseNr2;
                dest.BaseNr3 = BaseNr3;
                dest.BaseNr4 = BaseNr4;
                dest.BaseNr5 = BaseNr5;
                dest.CurrentPcsCount = CurrentPcsCount;
                dest.CurrentSN = CurrentSN;
                dest.CurrentRA = CurrentRA;
                dest.CurrentNr1 = CurrentNr1;
                dest.CurrentNr2 = CurrentNr2;
                dest.CurrentNr3 = CurrentNr3;
                dest.CurrentNr4 = CurrentNr4;
                dest.CurrentNr5 = CurrentNr5;
            }
        }
        /// <summary>
        /// An overload, not an override of object.Equals, so collections and hashing do not use it.
        /// It compares the same fields CopyContentTo copies, strings by value, and Id is ignored.
        /// dest must be non-null.
        /// </summary>
        public virtual bool Equals(OrderInfo dest, bool visibleOnly = false) {
            if (dest.POName != POName) return false;
            if (dest.POState != POState) return false;
            if (dest.Workflow != Workflow) return false;
            if (dest.TestProcedure != TestProcedure) return false;
            if (dest.VariantCode != VariantCode) return false;
            if (dest.VacoDescription != VacoDescription) return false;
            if (dest.MadeInText != MadeInText) return false;
            if (dest.Year != Year) return false;
            if (dest.ModuleParam != ModuleParam) return false;
            if (dest.LaserMarking != LaserMarking) return false;
            if (dest.Packing != Packing) return false;
            if (dest.PiecesCount != PiecesCount) return false;
            if (dest.SNPrefix != SNPrefix) return false;
            if (dest.SNFirst != SNFirst) return false;
            if (dest.SNDigitsCount != SNDigitsCount) return false;
            if (dest.SNSuffix != SNSuffix) return false;
            if (dest.RAPrefix != RAPrefix) return false;
            if (dest.RAFirst != RAFirst) return false;
            if (dest.RASuffix != RASuffix) return false;
            if (dest.Remark != Remark) return false;
            if (!visibleOnly) {
                if (dest.BaseNr1 != BaseNr1) return false;
                if (dest.BaseNr2 != BaseNr2) return false;
                if (dest.BaseNr3 != BaseNr3) return false;
                if (dest.BaseNr4 != BaseNr4) return false;
                if (dest.BaseNr5 != BaseNr5) return false;
                if (dest.CurrentPcsCount != CurrentPcsCount) return false;
                if (dest.CurrentSN != CurrentSN) return false;
                if (dest.CurrentRA != CurrentRA) return false;
                if (dest.CurrentNr1 != CurrentNr1) return false;
                if (dest.CurrentNr2 != CurrentNr2) return false;
                if (dest.CurrentNr3 != CurrentNr3) return false;
                if (dest.CurrentNr4 != CurrentNr4) return false;
                if (dest.CurrentNr5 != CurrentNr5) return false;
            }
            return true;
        }
        public virtual Common.IParamsProvider Clone() {
            // The constructor's defaults, including Year, are overwritten by a full copy that
            // includes the counters. The clone's Id stays 0.
            var dest = new OrderInfo();
            CopyContentTo(dest);
            return dest;
        }
        public virtual Boolean UpdateEmbeddedDbEntity() {
            return true;
        }
        public override string ToString() {
            // Returns only the order name. Per-parameter text comes from ToString(int).
            return POName;
        }
    }
}
