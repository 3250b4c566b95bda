/*
 * Round-trips a Batch through WriteBinary and ReadBinary on a memory stream and checks that
 * values, links between objects and shared references survive. The batch has one two-repeat test
 * with two results and four meters over two shared WaterMeterData objects. Each meter has a
 * primary and a secondary result, and only the first meter has raw and complete test infos.
 * ReadStart is called on the same bytes to show that the leading fields can be read alone.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Common;
using SharedDatabase.Entities;
using SharedDatabase.Output;
using Xunit;

namespace SharedDatabase.Tests
{
    public class BatchFileTests
    {
        [Fact]
        public void BatchWrittenAndReadBackKeepsResultsAndMeters()
        {
            // The 125 ms check that start times keep their milliseconds through the file.
            var start = new DateTime(2024, 5, 6, 7, 8, 9, 125);
            var batch = new Batch { BatchNr = 42, ProgramVersion = "1.2", ProcedureName = "P1", IsRemoteProcedure = true, UserName = "anna", StartTime = start };
            var q3 = new TestData { Name = "Q3", Repeats = 2, Qtg = 2.5, ErrLimLo = -2, ErrLimHi = 2, Evaluate = true };
            // The constructor arguments are batch, test, part and repeat, so these are part 1,
            // repeats 1 and 2, which read back as "Q3 (1/2)" and "Q3 (2/2)". Only this result has
            // Components, so a null Components must round-trip too.
            var q3Rslt = new TestRslt(batch, q3, 1, 1) { Components = new Components(1, "Bench 1", "pump", "flow", "scale", "valve", "div") };
            var q3Rslt2 = new TestRslt(batch, q3, 1, 2) { Flow = 2.4, StartTime = start };
            batch.Tests.Add(q3);
            batch.TestRslts.Add(q3Rslt);
            batch.TestRslts.Add(q3Rslt2);
            // Two meters share each WaterMeterData object, and the test expects that sharing
            // restored after reading.
            var data = new WaterMeterData { ProductName = "WM-15" };
            var data20 = new WaterMeterData { ProductName = "WM-20" };
            foreach (var serial in new[] { "A1", "A2", "B1", "B2" })
            {
                var meter = new WaterMeter { SerialNr = serial, SerialNrAux = serial + "b", WaterMeterData = serial[0] == 'A' ? data : data20, Batch = batch };
                meter.MeterTestRslts.Add(new MeterTestRslt(meter, q3Rslt, CompoundMeterId.Neither) { Error = 0.5, TestDone = true, Passed = true });
                // The Secondary result reports the meter's SerialNrAux as its serial, as the
                // read-back "A2b" shows.
                meter.MeterTestRslts.Add(new MeterTestRslt(meter, q3Rslt2, CompoundMeterId.Secondary) { Error = -0.25, TestDone = true, Passed = true });
                batch.WaterMeters.Add(meter);
            }
            // Every field is set so the raw info can be compared field by field after reading.
            var raw = new AlrenoTestInfo(7, "Q7", 1.5, 60, -2, 2, Range.R95_105) { Uncertainty = 0.3, TestMethod = "M" };
            batch.WaterMeters[0].RawTestInfos = new List<AlrenoTestInfo> { raw };
            batch.WaterMeters[0].CompleteTestInfos = AlrenoTestInfo.GetTestInfos(LogType.S620);

            var stream = new MemoryStream();
            // Written under another culture than the one that reads it.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE formats decimals with a comma; writing under it shows that the file does not
            // depend on the writer's culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            batch.WriteBinary(new BinaryWriter(stream));
            CultureInfo.CurrentCulture = culture;
            // The writer leaves the stream at its end, so it is rewound before reading.
            stream.Position = 0;
            // ReadStart reads only the batch number, version, procedure name and remote flag from
            // the start of the stream.
            Batch.ReadStart(new BinaryReader(stream), out int batchNr, out string version, out string procedure, out bool remote);
            Assert.Equal(new object[] { 42, "1.2", "P1", true }, new object[] { batchNr, version, procedure, remote });
            // ReadBinary also starts from those leading fields, so the stream is rewound again
            // rather than read on from where ReadStart stopped.
            stream.Position = 0;
            var read = new Batch();
            read.ReadBinary(new BinaryReader(stream));

            Assert.Equal(42, read.BatchNr);
            Assert.Equal(start, read.StartTime);
            Assert.Equal(start, read.TestRslts[1].StartTime);
            // Both results refer to one TestData, which reads back as a single shared object.
            Assert.Single(read.Tests);
            Assert.Same(read.Tests[0], read.TestRslts[0].TestData);
            Assert.Same(read.Tests[0], read.TestRslts[1].TestData);
            Assert.Equal(new[] { "Q3 (1/2)", "Q3 (2/2)" }, new[] { read.TestRslts[0].Name(), read.TestRslts[1].Name() });
            Assert.True(read.TestRslts[0].Components.Equals(q3Rslt.Components));
            Assert.Null(read.TestRslts[1].Components);
            Assert.Equal(2.4, read.TestRslts[1].Flow);
            Assert.Same(read, read.TestRslts[1].Batch);

            Assert.Equal(new[] { "A1", "A2", "B1", "B2" }, read.WaterMeters.Select(m => m.SerialNr));
            Assert.Same(read.WaterMeters[0].WaterMeterData, read.WaterMeters[1].WaterMeterData);
            Assert.Same(read.WaterMeters[2].WaterMeterData, read.WaterMeters[3].WaterMeterData);
            Assert.Equal(new[] { "WM-15", "WM-15", "WM-20", "WM-20" }, read.WaterMeters.Select(m => m.WaterMeterData.ProductName));
            var secondary = read.WaterMeters[1].MeterTestRslts[1];
            Assert.Same(read.TestRslts[1], secondary.TestRslt);
            Assert.Same(read.WaterMeters[1], secondary.WaterMeter);
            Assert.Equal(-0.25, secondary.Error);
            Assert.Equal("A2b", secondary.SerialNr());
            Assert.Same(read.TestRslts[0], read.WaterMeters[0].MeterTestRslts[0].TestRslt);
            // The first meter passes because both its results were done and passed.
            Assert.True(read.WaterMeters[0].PassedFromTests());

            // RawTestInfos reads back as an IList and CompleteTestInfos as an array, as the casts
            // show.
            var rawRead = Assert.Single((IList<AlrenoTestInfo>)read.WaterMeters[0].RawTestInfos);
            Assert.Equal(raw.ToString(), rawRead.ToString());
            Assert.Equal(new object[] { 1.5, 60, -2.0, 2.0, 0.3, "M" },
                new object[] { rawRead.Flow, rawRead.TestTime, rawRead.ErrLimLoFromDB, rawRead.ErrLimHiFromDB, rawRead.Uncertainty, rawRead.TestMethod });
            var complete = (AlrenoTestInfo[])read.WaterMeters[0].CompleteTestInfos;
            // S620 numbers its three points 3 to 1, and Q3's Opto code '04' does not follow its
            // number.
            Assert.Equal(new[] { "Q3 DB=3/'Q3' Opto=3/'04' Log=3/'Q3'/R90_100", "Q2 DB=2/'Q2' Opto=2/'02' Log=2/'Q2'/R100_110", "Q1 DB=1/'Q1' Opto=1/'01' Log=1/'Q1'/R100_110" },
                Array.ConvertAll(complete, t => t.ToString()));
            // A meter without infos reads back empty collections rather than null.
            Assert.Empty((IList<AlrenoTestInfo>)read.WaterMeters[1].RawTestInfos);
            Assert.Empty((AlrenoTestInfo[])read.WaterMeters[1].CompleteTestInfos);
        }
    }
}
