using System.IO;
using SharedDatabase.Entities;
using Xunit;

namespace SharedDatabase.Tests
{
    public class BatchFileTests
    {
        [Fact]
        public void BatchWrittenAndReadBackKeepsResultsAndMeters()
        {
            var batch = new Batch { BatchNr = 42, ProcedureName = "P1", UserName = "anna" };
            var q3 = new TestData { Name = "Q3", Repeats = 1, Qtg = 2.5, ErrLimLo = -2, ErrLimHi = 2, Evaluate = true };
            var q3Rslt = new TestRslt(batch, q3, 1, 1) { Components = new Components(1, "Bench 1", "pump", "flow", "scale", "valve", "div") };
            batch.Tests.Add(q3);
            batch.TestRslts.Add(q3Rslt);
            var data = new WaterMeterData { ProductName = "WM-15" };
            foreach (var serial in new[] { "A1", "A2" })
            {
                var meter = new WaterMeter { SerialNr = serial, WaterMeterData = data, Batch = batch };
                meter.MeterTestRslts.Add(new MeterTestRslt(meter, q3Rslt, Common.CompoundMeterId.Neither) { Error = 0.5, TestDone = true, Passed = true });
                batch.WaterMeters.Add(meter);
            }

            var stream = new MemoryStream();
            batch.WriteBinary(new BinaryWriter(stream));
            stream.Position = 0;
            var read = new Batch();
            read.ReadBinary(new BinaryReader(stream));

            Assert.Equal(42, read.BatchNr);
            Assert.Equal("Q3", read.TestRslts[0].Name());
            Assert.Equal("Bench 1", read.TestRslts[0].Components.TestBenchName);
            Assert.Equal(new[] { "A1", "A2" }, new[] { read.WaterMeters[0].SerialNr, read.WaterMeters[1].SerialNr });
            Assert.Same(read.WaterMeters[0].WaterMeterData, read.WaterMeters[1].WaterMeterData);
            Assert.Equal("WM-15", read.WaterMeters[1].WaterMeterData.ProductName);
            Assert.Same(read.TestRslts[0], read.WaterMeters[1].MeterTestRslts[0].TestRslt);
            Assert.Equal(0.5, read.WaterMeters[1].MeterTestRslts[0].Error);
            Assert.True(read.WaterMeters[0].PassedFromTests());
        }
    }
}
