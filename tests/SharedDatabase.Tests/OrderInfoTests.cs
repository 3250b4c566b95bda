/*
 * Exercises OrderInfo's index-addressed parameters: twenty of them are named, listed with allowed
 * values, updated from strings, shown as strings and validated, each by position, and index 20
 * yields a summary line instead of a parameter. Filled feeds the Values table through UpdateParam
 * in index order. The copy tests set counter fields on the source and compare full copies with
 * copies limited to the visible parameters, which leave those counters alone.
 */
using System;
using SharedDatabase.Entities;
using SharedDatabase.Resources;
using Xunit;

namespace SharedDatabase.Tests
{
    public class OrderInfoTests
    {
        /// <summary>
        /// Values[i] is the text for parameter i, so the twenty entries must stay in parameter
        /// order; entries 7, 11, 13, 14 and 17 are the numeric ones read back as Year, PiecesCount,
        /// SNFirst, SNDigitsCount and RAFirst.
        /// </summary>
        static readonly string[] Values = { "123", "Active", "WF", "PROC", "VC", "desc", "made in", "2030", "mod", "laser", "box",
            "50", "SN", "7", "8", "X", "RA", "0", "Y", "note" };

        static OrderInfo Filled()
        {
            var order = new OrderInfo();
            for (int i = 0; i < Values.Length; i++)
                order.UpdateParam(i, Values[i]);
            return order;
        }

        [Fact]
        public void EachParamIsNamedUpdatedAndShownAtItsIndex()
        {
            var order = new OrderInfo("1");
            Assert.Equal(20, order.ParamsCount());
            Assert.Equal(new[] { Strings.Order, Strings.State, Strings.Remark }, new[] { order.ParamName(0), order.ParamName(1), order.ParamName(19) });
            Assert.Equal(Strings.Radio_address + " " + Strings.first, order.ParamName(17));
            // One past the last name throws; ParamValues gives the choice list for the state
            // parameter and null for parameter 0.
            Assert.Throws<IndexOutOfRangeException>(() => order.ParamName(20));
            Assert.Equal(new[] { "New", "Active", "Finished" }, order.ParamValues(1));
            Assert.Null(order.ParamValues(0));

            for (int i = 0; i < Values.Length; i++)
            {
                Assert.Equal(Common.CfgUpdateFlags.Upd, order.UpdateParam(i, Values[i]));
                Assert.Equal(Values[i], order.ToString(i));
            }
            Assert.Equal(new object[] { "123", (sbyte)OrderState.Active, 2030, 50, 7, 8, 0 },
                new object[] { order.POName, order.POState, order.Year, order.PiecesCount, order.SNFirst, order.SNDigitsCount, order.RAFirst });
            // UpdateParam reports Upd for every index from 0 to 19 and None at 20, while
            // ToString(20) builds a one-line summary from six parameters.
            Assert.Equal(Common.CfgUpdateFlags.None, order.UpdateParam(20, "x"));
            Assert.Equal("order=123 pcs=50 wflow=WF proc=PROC vaco=VC remark=note", order.ToString(20));
            // A state text outside the list ends up shown as Finished.
            order.UpdateParam(1, "Bogus");
            Assert.Equal("Finished", order.ToString(1));
        }

        [Fact]
        public void ValidateParamRefusesBadValues()
        {
            var order = new OrderInfo();
            string Refusal(int i, string value)
            {
                return order.ValidateParam(i, value, out string message) ? null : message;
            }

            // The order number is refused when it has eleven digits, is zero or holds a letter,
            // while ten digits with leading zeros pass.
            foreach (var bad in new[] { "12345678901", "0", "12a" })
                Assert.NotNull(Refusal(0, bad));
            Assert.Null(Refusal(0, "0000000042"));
            // State names match only with the listed case, so new is refused although New is
            // listed.
            Assert.Equal("Invalid State", Refusal(1, "new"));
            Assert.Equal("Workflow should not be empty", Refusal(2, ""));
            Assert.Equal("Should not be null", Refusal(4, null));
            Assert.Null(Refusal(4, ""));
            // Years are bounded on both sides: 2020 and 2099 are refused, 2021 accepted.
            Assert.Equal("Invalid Year of calibration", Refusal(7, "2020"));
            Assert.Null(Refusal(7, "2021"));
            Assert.NotNull(Refusal(7, "2099"));
            // Zero pieces is refused while zero for parameter 13 is accepted; a negative value at
            // 17 is refused, an empty value at 12 allowed, and index 20 is reported as invalid.
            Assert.NotNull(Refusal(11, "0"));
            Assert.Null(Refusal(13, "0"));
            Assert.NotNull(Refusal(17, "-1"));
            Assert.Null(Refusal(12, ""));
            Assert.Equal("Invalid index", Refusal(20, "x"));
        }

        [Fact]
        public void CopyEqualsAndCloneCoverCountersUnlessVisibleOnly()
        {
            var src = Filled();
            src.BaseNr3 = 3;
            src.CurrentSN = 17;
            src.CurrentNr5 = 5;

            // visible starts with CurrentSN 99, and the visible-only copy leaves that 99 in place,
            // so the visible-only comparison holds while the full one, which includes counters,
            // fails.
            var visible = new OrderInfo { CurrentSN = 99 };
            src.CopyContentTo(visible, true);
            Assert.True(src.Equals(visible, true));
            Assert.False(src.Equals(visible));
            Assert.Equal(99, visible.CurrentSN);

            var full = new OrderInfo();
            src.CopyContentTo(full);
            Assert.True(src.Equals(full));
            // A changed Remark breaks even the visible-only comparison, so Remark is one of the
            // visible parameters.
            full.Remark = "other";
            Assert.False(src.Equals(full, true));

            // Clone carries the counters as well, as the 3, 17 and 5 set on the source show.
            var clone = (OrderInfo)src.Clone();
            Assert.NotSame(src, clone);
            Assert.True(src.Equals(clone));
            Assert.Equal(new[] { 3, 17, 5 }, new[] { clone.BaseNr3, clone.CurrentSN, clone.CurrentNr5 });
        }
    }
}
