/*
 * Checks rules on TestRslt that derive from its TestData: display name and key, flow bounds given
 * as percentages, error limits given as rule codes, and flags read from the method class name.
 * Each test builds a TestRslt on a fresh Batch and varies one input at a time, so each expected
 * value can be traced from the numbers given.
 */
using System;
using SharedDatabase.Entities;
using Xunit;

namespace SharedDatabase.Tests
{
    public class TestRsltRuleTests
    {
        [Fact]
        public void NameAndKeyShowPartAndRepetition()
        {
            var rslt = new TestRslt(new Batch(), new TestData { Name = "T1", Repeats = 3 }, 2, 1);
            // The repetition and repeat count appear only when Repeats is above one; the key joins
            // the name, the first constructor number, Repeats and the second number with tildes.
            Assert.Equal("T1 (1/3)", rslt.Name());
            Assert.Equal("T1~2~3~1", rslt.Key());
            rslt.TestData.Repeats = 1;
            Assert.Equal("T1", rslt.Name());
        }

        [Fact]
        public void FlowsInPercentAreSharesOfQtgOrOfTheDetectedFlow()
        {
            var data = new TestData { Qtg = 2.5, Qfrom = 50, Qto = 110 };
            var rslt = new TestRslt(new Batch(), data, 1, 1) { Qdetected = 2.0 };
            Assert.Equal(new[] { 50.0, 110.0 }, new[] { rslt.Qfrom(), rslt.Qto() });
            data.IsFromToInPct = true;
            // In percent mode the bounds are shares of Qtg, 50% and 110% of 2.5 giving 1.25 and
            // 2.75; with a negative Qtg the detected flow of 2.0 is used, giving 1.0 and 2.2, and
            // a default TestRslt gives 0.
            Assert.Equal(new[] { 1.25, 2.75 }, new[] { rslt.Qfrom(), rslt.Qto() });
            data.Qtg = -1;
            Assert.Equal(new[] { 1.0, 2.2 }, new[] { rslt.Qfrom(), rslt.Qto() });
            Assert.Equal(0.0, new TestRslt().Qto());
        }

        [Fact]
        public void ErrorLimitsDecodeTheRuleTypesWithTheirCaps()
        {
            double[] Limits(double lo, double hi, double volume = 0, double time = 0)
            {
                var rslt = new TestRslt(new Batch(), new TestData { ErrLimLo = lo, ErrLimHi = hi }, 1, 1) { VolumeCTV = volume, TestTime = time };
                // Rounding to nine places keeps floating-point noise in the computed limits out of
                // the comparison.
                return new[] { Math.Round(rslt.ErrLimLo(), 9), Math.Round(rslt.ErrLimHi(), 9) };
            }

            // A positive high limit is used as given; each remaining case passes a negative high
            // value and expects a symmetric pair whose size depends on the low value and, in two
            // cases, on volume or time, as (1, -10) moving from 1.1 to 1.2 once volume 50 and time
            // 360 are given shows.
            Assert.Equal(new[] { -2.0, 3.0 }, Limits(-2, 3));
            Assert.Equal(new[] { -1.1, 1.1 }, Limits(1, -10));
            Assert.Equal(new[] { -1.2, 1.2 }, Limits(1, -10, 50, 360));
            Assert.Equal(new[] { -3.5, 3.5 }, Limits(0.4, -300));
            Assert.Equal(new[] { -3.5, 3.5 }, Limits(1, -1, 0, 360));
            Assert.Equal(new[] { -2.2, 2.2 }, Limits(2, -10));
            Assert.Equal(new[] { -5.0, 5.0 }, Limits(2, -1000));
            Assert.Equal(new[] { -4.0, 4.0 }, Limits(2.6, -20));
            Assert.Equal(new[] { -5.0, 5.0 }, Limits(3, -100));
        }

        [Fact]
        public void MethodClassPredicates()
        {
            var rslt = new TestRslt(new Batch(), new TestData { Method = "plain" }, 1, 1);
            string Flags(string methodClass)
            {
                // The flags are read from the class name inside a dotted path, so the helper wraps
                // each name between a namespace and a method part; null clears MethodClass.
                rslt.MethodClass = methodClass == null ? null : "Bench.TestMethods." + methodClass + ".Run";
                return string.Format("{0}{1}{2}{3} {4}", rslt.IsRelErrTest() ? "R" : "-", rslt.IsPMaxTest() ? "P" : "-",
                    rslt.IsDiverter() ? "D" : "-", rslt.IsVolumeMethod() ? "V" : "-", rslt.MethodElde());
            }

            // Only the standing-start and flying-start families give a MethodElde code; their
            // collection variants drop the volume flag, and flying start with mass collection sets
            // the diverter flag.
            Assert.Equal("R--V VP", Flags("StandingStart"));
            Assert.Equal("R--- MP", Flags("StandingStartMassCollection"));
            Assert.Equal("R--- VP", Flags("StandingStartTankCollection"));
            Assert.Equal("R--V VS", Flags("FlyingStart"));
            Assert.Equal("R-D- MS", Flags("FlyingStartMassCollection"));
            Assert.Equal("R-D- MS", Flags("FlyingStartMassCollectionProlonged"));
            Assert.Equal("R-D- MS", Flags("FlyingStartMassCollectionComparative"));
            Assert.Equal("R-D- ", Flags("DiverterTest"));
            Assert.Equal("R--- ", Flags("CombinedWithDetection"));
            Assert.Equal("R--- ", Flags("ManualEntry"));
            Assert.Equal("-P-- ", Flags("PMaxTest"));
            Assert.Equal("-P-- ", Flags("LeakTest"));
            Assert.Equal("---- ", Flags("Other"));
            // With a method text naming PMax, an unlisted class still sets the P flag, and a null
            // class sets R, P and D together.
            rslt.TestData.Method = "Check PMax";
            Assert.Equal("-P-- ", Flags("Other"));
            Assert.Equal("RPD- ", Flags(null));
        }
    }
}
