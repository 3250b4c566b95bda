/*
 * Checks Batch's summary figures over its results and meters: pass and fail counts, merged error
 * and info flags, duration-weighted ambient temperature, the split into regular and
 * bracket-prefixed auto tests, and lookup of a result by name and part. AddRslt and AddMeter build
 * the minimal graph these figures read. That graph is an evaluated single-repeat result with a
 * chosen Publish setting, and meters that each hold one completed MeterTestRslt for it.
 */
using System;
using System.Linq;
using Common;
using SharedDatabase.Entities;
using Xunit;

namespace SharedDatabase.Tests
{
    public class BatchFigureTests
    {
        static TestRslt AddRslt(Batch batch, string name, int part = 1, Publish publish = Publish.Include)
        {
            var rslt = new TestRslt(batch, new TestData { Name = name, Repeats = 1, Evaluate = true, Publish = (int)publish }, part, 1);
            batch.TestRslts.Add(rslt);
            return rslt;
        }

        static WaterMeter AddMeter(Batch batch, TestRslt rslt, bool passed, long flags = 0, long info = 0, bool disabled = false)
        {
            // The meter's own ErrorFlags and InfoFlags are set beside the result's, so a test can
            // see which of them the batch merges.
            var meter = new WaterMeter { Batch = batch, ErrorFlags = flags, InfoFlags = info, Disabled = disabled };
            meter.MeterTestRslts.Add(new MeterTestRslt(meter, rslt, CompoundMeterId.Neither) { TestDone = true, Passed = passed });
            batch.WaterMeters.Add(meter);
            return meter;
        }

        [Fact]
        public void MeterCountsAndFlagsLeaveDisabledMetersOutOfFlags()
        {
            var batch = new Batch();
            var rslt = AddRslt(batch, "Q3");
            rslt.ErrorFlags = 1;
            rslt.InfoFlags = 8;
            AddMeter(batch, rslt, true, info: 16);
            AddMeter(batch, rslt, false, flags: 2);
            AddMeter(batch, rslt, true, flags: 4, info: 32, disabled: true);

            // With the result's ErrorFlags set, every meter counts as failed, even the two that
            // passed their test.
            Assert.Equal(0, batch.PassedMetersCount());
            Assert.Equal(3, batch.FailedMetersCount());
            rslt.ErrorFlags = 0;
            // Once the flags are cleared, only the first meter passes; the disabled third meter
            // still counts as failed although it passed.
            Assert.Equal(1, batch.PassedMetersCount());
            Assert.Equal(2, batch.FailedMetersCount());
            rslt.ErrorFlags = 1;
            // 1 from the result OR 2 from the second meter gives 3; the disabled meter's 4 is left
            // out.
            Assert.Equal(3L, batch.ErrorFlags());
            // Likewise 8 | 16 = 24, without the disabled meter's 32.
            Assert.Equal(24L, batch.InfoFlags());
        }

        [Fact]
        public void AmbientTemperatureIsWeightedByDurationAndTakenFromIncludedEnds()
        {
            var batch = new Batch();
            var t0 = new DateTime(2024, 1, 1, 8, 0, 0);
            void Add(float mean, int seconds, bool done, float start, float end, Publish publish = Publish.Include)
            {
                var r = AddRslt(batch, "T", publish: publish);
                r.TestDone = done;
                r.AmbTempMean = mean;
                r.StartTime = t0;
                r.EndTime = t0.AddSeconds(seconds);
                r.AmbTempStart = start;
                r.AmbTempEnd = end;
            }
            Add(0, 500, true, 5, 6, Publish.Neither);
            Add(20, 100, true, 0, 21);
            Add(50, 100, false, 19, 0);
            Add(23, 200, true, 18, 0);
            Add(0, 900, true, 7, 8, Publish.NoPublish);

            // Only done, included results are weighted: (20·100 + 23·200) / 300 = 22. The Neither
            // and NoPublish results and the unfinished 50-degree one are left out.
            Assert.Equal(22.0, batch.AmbTempMean(), 10);
            // 19 comes from the unfinished result, so the start is not restricted to done results.
            // The expected 19 and 21 fit the first non-zero start and the last non-zero end among
            // the included results, and the excluded 5 to 8 never appear.
            Assert.Equal(19f, batch.AmbTempStart());
            Assert.Equal(21f, batch.AmbTempEnd());
            // An empty batch is expected to give 0.
            Assert.Equal(0.0, new Batch().AmbTempMean());
        }

        [Fact]
        public void RegularAndAutoTestsAreToldApartByTheirBracketPrefix()
        {
            var batch = new Batch();
            foreach (var name in new[] { "Q3", "[AB]1", "[AB]", "[ABC]1", "[x", "", "Flow[1]" })
                batch.Tests.Add(new TestData { Name = name });

            // Only a closed "[...]" at the very start makes a test automatic: "[x" has no closing
            // bracket, and "Flow[1]" does not start with one.
            Assert.Equal(new[] { "Q3", "[x", "", "Flow[1]" }, batch.RegularTests().Select(t => t.Name));
            // The bracket content must equal the given id, so "[ABC]1" is not an AB test and C is
            // not matched inside ABC.
            Assert.Equal(new[] { "[AB]1", "[AB]" }, batch.AutoTests("AB").Select(t => t.Name));
            Assert.Empty(batch.AutoTests("C"));
        }

        [Fact]
        public void GetTestRsltMatchesNameAndPart()
        {
            var batch = new Batch();
            var first = AddRslt(batch, "Q3", 1);
            var second = AddRslt(batch, "Q3", 2);

            Assert.Same(first, batch.GetTestRslt("Q3", 1));
            Assert.Same(second, batch.GetTestRslt("Q3", 2));
            Assert.Null(batch.GetTestRslt("Q3", 3));
            // Names match case-sensitively, and a part that is missing gives null.
            Assert.Null(batch.GetTestRslt("q3", 1));
        }
    }
}
