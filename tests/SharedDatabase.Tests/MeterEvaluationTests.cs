/*
 * Checks how a WaterMeter judges its per-test results: pass and completion, a three-state verdict
 * with a band near the limits, the colour and message for a position, flag and pass texts, lookup
 * of a result by test name and compound-meter role, copying results between meters, and the list
 * of displayed test names. Each test builds a meter with NewMeter and appends results through Add,
 * which wraps a fresh TestData in a TestRslt tied to the meter's Batch and puts the MeterTestRslt
 * in the meter's own list. Tests then change fields of those results or of the meter between
 * assertions, so each assertion depends on the state left by the lines before it.
 */
using System.Drawing;
using Common;
using SharedDatabase.Entities;
using SharedDatabase.Resources;
using Xunit;

namespace SharedDatabase.Tests
{
    public class MeterEvaluationTests
    {
        /// <summary>
        /// Gives a meter with distinct main and auxiliary serial numbers, so the lookup test can
        /// tell which one a secondary result reports, plus the data object and the batch that Add
        /// needs.
        /// </summary>
        static WaterMeter NewMeter()
        {
            return new WaterMeter { SerialNr = "S1", SerialNrAux = "S1-aux", WaterMeterData = new WaterMeterData(), Batch = new Batch() };
        }

        /// <summary>
        /// Every result gets limits of -2 to 2 with a 0.5 margin, so each error value the tests
        /// pass is read against that band; Repeats of 1 and the 1, 1 arguments give a single run.
        /// </summary>
        static MeterTestRslt Add(WaterMeter meter, string name, bool done = true, bool passed = true, double error = 0,
            bool evaluate = true, CompoundMeterId id = CompoundMeterId.Neither, Publish publish = Publish.Include)
        {
            var data = new TestData { Name = name, Repeats = 1, Evaluate = evaluate, ErrLimLo = -2, ErrLimHi = 2, ErrLimMargin = 0.5, Publish = (int)publish };
            var mtr = new MeterTestRslt(meter, new TestRslt(meter.Batch, data, 1, 1), id) { TestDone = done, Passed = passed, Error = error };
            // The result goes into MeterTestRslts and is also returned, so callers can later
            // change Passed, TestDone, Error or the TestRslt flags and evaluate again.
            meter.MeterTestRslts.Add(mtr);
            return mtr;
        }

        [Fact]
        public void PassedAndCompletedLookOnlyAtEvaluatedTestsAndFlags()
        {
            var meter = NewMeter();
            var q3 = Add(meter, "Q3");
            // A result that is not evaluated, yet undone, failed and flagged, must not pull the
            // verdict down; only Q3 counts.
            Add(meter, "Fake", done: false, passed: false, evaluate: false).TestRslt.ErrorFlags = 1;
            Assert.True(meter.PassedFromTests());
            Assert.True(meter.CompletedFromTests());

            // Flags on an evaluated test's TestRslt, flags on the meter, a failed evaluated test
            // and an undone one each make PassedFromTests false; only the undone case also makes
            // CompletedFromTests false.
            q3.TestRslt.ErrorFlags = 2;
            Assert.False(meter.PassedFromTests());
            q3.TestRslt.ErrorFlags = 0;
            meter.ErrorFlags = 4;
            Assert.False(meter.PassedFromTests());
            meter.ErrorFlags = 0;
            q3.Passed = false;
            Assert.False(meter.PassedFromTests());
            Assert.True(meter.CompletedFromTests());
            q3.Passed = true;
            q3.TestDone = false;
            Assert.False(meter.PassedFromTests());
            Assert.False(meter.CompletedFromTests());
        }

        [Fact]
        public void ThreeStateIsOkCloseNearALimitAndNokOutsideOrUndone()
        {
            var meter = NewMeter();
            var a = Add(meter, "A", error: 1.0);
            Add(meter, "Fake", error: 9, evaluate: false);
            // Sets the error of the only evaluated result and evaluates again; the Fake result's
            // error of 9 lies outside the limits but is ignored because Evaluate is false.
            ThreeState At(double error)
            {
                a.Error = error;
                return meter.ThreeStateFromTests();
            }

            // With limits -2..2 and margin 0.5, an error of 1.0 is Ok, 1.8 and -1.6 lie within 0.5
            // of a limit and give OkClose, and 2.1 and -2.1 are beyond the limits and give Nok.
            Assert.Equal(new[] { ThreeState.Ok, ThreeState.OkClose, ThreeState.OkClose, ThreeState.Nok, ThreeState.Nok },
                new[] { At(1.0), At(1.8), At(-1.6), At(2.1), At(-2.1) });
            // A's error is still -2.1 from the last At call, so the verdict stays Nok; RemoveAt(2)
            // then drops B, which sits after A and Fake.
            Add(meter, "B", error: 1.9);
            Assert.Equal(ThreeState.Nok, meter.ThreeStateFromTests());
            meter.MeterTestRslts.RemoveAt(2);
            a.Error = 0;
            // An undone result, or any flag on the meter, gives Nok even with an error of zero.
            a.TestDone = false;
            Assert.Equal(ThreeState.Nok, meter.ThreeStateFromTests());
            a.TestDone = true;
            meter.ErrorFlags = 1;
            Assert.Equal(ThreeState.Nok, meter.ThreeStateFromTests());
        }

        [Fact]
        public void ColorOfResultsGivesAMessageForEachState()
        {
            var meter = NewMeter();
            var q3 = Add(meter, "Q3");
            (Color, string) Result(bool maxRepeatsExceeded = false)
            {
                var color = meter.GetColorOfResults(maxRepeatsExceeded, out string message);
                return (color, message);
            }

            Assert.Equal((Color.LightGreen, Strings.Passed), Result());
            q3.Passed = false;
            Assert.Equal((Color.LightPink, Strings.Failed), Result());
            // The repeat-limit flag is passed only after Q3 has failed, where it turns the pink
            // Failed result into magenta with its own message.
            Assert.Equal((Color.Magenta, Strings.Test_repetition_count_exceeded_upper_limit), Result(true));
            q3.TestDone = false;
            // The later cases show precedence: an undone test gives the in-progress message,
            // disabling the position overrides that, and each of the three meter flag values set
            // next overrides the disabled state with its own colour and message.
            Assert.Equal((Color.White, Strings.Test_in_progress), Result());
            meter.Disabled = true;
            Assert.Equal((Color.White, Strings.This_position_is_disabled), Result());
            meter.ErrorFlags = 0x2000000L;
            Assert.Equal((Color.Red, Strings.Invalid_Q2_correction_factors), Result());
            meter.ErrorFlags = 0x6000000L;
            Assert.Equal((Color.Gold, Strings.Wrong_iPerl_counting_direction), Result());
            meter.ErrorFlags = 0xE000000L;
            Assert.Equal((Color.RoyalBlue, Strings.Previous_step_is_missing_or_NOK), Result());
        }

        [Fact]
        public void FlagAndPassedTexts()
        {
            var meter = NewMeter();
            var q3 = Add(meter, "Q3");
            // With no flags the fixed word comes back; with bit 0 set on the test's flags and bit
            // 25 on the meter's, the expected text lists E0 and E25.
            Assert.Equal("brak", meter.ErrorFlagsStr());
            q3.TestRslt.ErrorFlags = 1;
            meter.ErrorFlags = 1L << 25;
            Assert.Equal("E0 E25", meter.ErrorFlagsStr());

            meter.Passed = true;
            // An empty or null argument gives the resource texts, a pair split by a tilde gives
            // its first half when passed and its second when failed, and a failed meter with a
            // single word and no tilde falls back to the resource No text.
            Assert.Equal(Strings.Passed, meter.PassedColorStr(""));
            Assert.Equal("Ja", meter.PassedColorStr("Ja~Nein"));
            meter.Passed = false;
            Assert.Equal(Strings.Failed, meter.PassedColorStr(null));
            Assert.Equal("Nein", meter.PassedColorStr("Ja~Nein"));
            Assert.Equal(Strings.No, meter.PassedColorStr("Ja"));
        }

        [Fact]
        public void MeterTestRsltIsFoundByNameAndCompoundMeterId()
        {
            var meter = NewMeter();
            var plain = Add(meter, "Q1");
            var primary = Add(meter, "Q3", id: CompoundMeterId.Primary);
            var secondary = Add(meter, "Q3", id: CompoundMeterId.Secondary);

            // The name is matched regardless of case; asking for Q3 as Neither finds nothing
            // because both Q3 results carry a role, and asking for Q1 as Primary finds nothing
            // because Q1 was added as Neither.
            Assert.Same(secondary, meter.GetMeterTestRslt("q3", CompoundMeterId.Secondary));
            Assert.Same(primary, meter.GetMeterTestRslt("Q3", CompoundMeterId.Primary));
            Assert.Same(primary, meter.GetMeterTestRslt("Q3"));
            Assert.Same(plain, meter.GetMeterTestRslt("Q1"));
            Assert.Null(meter.GetMeterTestRslt("Q3", CompoundMeterId.Neither));
            Assert.Null(meter.GetMeterTestRslt("Q1", CompoundMeterId.Primary));
            Assert.Null(meter.GetMeterTestRslt(""));
            // A secondary result reports the meter's auxiliary serial number, a primary one the
            // main number.
            Assert.Equal("S1-aux", secondary.SerialNr());
            Assert.Equal("S1", primary.SerialNr());
            // Once the meter is disabled, even a result found before is no longer returned.
            meter.Disabled = true;
            Assert.Null(meter.GetMeterTestRslt("Q1"));
        }

        [Fact]
        public void CopyContentFromTakesEachResultFromItsOwnCounterpart()
        {
            // The source holds an Extra result with no counterpart in the destination; after
            // copying the destination still has two results, so such results are not added.
            var src = NewMeter();
            src.SerialNr = "S2";
            src.ErrorFlags = 4;
            Add(src, "Q3", error: 1.1, id: CompoundMeterId.Primary).TestRslt.Flow = 3.3;
            Add(src, "Q3", error: 2.2, id: CompoundMeterId.Secondary);
            Add(src, "Extra");
            var dest = NewMeter();
            var primary = Add(dest, "Q3", done: false, id: CompoundMeterId.Primary);
            var secondary = Add(dest, "Q3", id: CompoundMeterId.Secondary);
            var ownData = primary.TestRslt.TestData;

            // Each destination result takes Error, TestDone and its TestRslt's Flow from the
            // source result with the same name and role, yet keeps its own TestData object; the
            // serial number and meter flags come across too.
            dest.CopyContentFrom(src);

            Assert.Equal(new object[] { "S2", 4L, 2, 1.1, true, 3.3, 2.2 }, new object[] { dest.SerialNr, dest.ErrorFlags,
                dest.MeterTestRslts.Count, primary.Error, primary.TestDone, primary.TestRslt.Flow, secondary.Error });
            Assert.Same(ownData, primary.TestRslt.TestData);
            // With the source disabled, a second copy does not take over the changed error of 5.
            src.Disabled = true;
            src.MeterTestRslts[0].Error = 5;
            dest.CopyContentFrom(src);
            Assert.Equal(1.1, primary.Error);
        }

        [Fact]
        public void DecoratedTestNamesAreDoneDisplayedSingleMeterTests()
        {
            var meter = NewMeter();
            Add(meter, "A");
            Add(meter, "B", id: CompoundMeterId.Both);
            Add(meter, "C", done: false);
            Add(meter, "D", publish: Publish.Neither);
            Add(meter, "E", publish: Publish.NoPublishNoDisplay);
            Add(meter, "F", publish: Publish.NoPublish, id: CompoundMeterId.Secondary);
            Add(meter, "G", id: CompoundMeterId.Pilot);

            // Of A to G only A and F are expected: B (role Both), C (not done), D and E (their
            // publish values) and G (Pilot role) are left out, while F stays despite NoPublish and
            // a Secondary role.
            Assert.Equal(new[] { "A", "F" }, meter.GetAllDecoratedTestNames());
        }
    }
}
