/*
 * Holds one test batch as loaded from the database: its header fields, its test definitions, test
 * results and water meters, plus queries that derive batch-wide figures from those lists. Filter
 * methods split tests and results into regular and bracket-named auto tests by name pattern, and
 * the count, flag and ambient methods aggregate over TestRslts and WaterMeters. WriteBinary and
 * ReadBinary turn the batch into a flat binary stream of header fields, then results, then meters,
 * and ReadBinary must consume them in exactly that order, with ReadStart reading the first four
 * fields for both. After ReadBinary, every result and meter points back to this batch through its
 * Batch property.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SharedDatabase.Entities
{
	/// <summary>
	/// Id has a protected setter; within this class only ReadBinary assigns it, and both
	/// constructors leave it at 0.
	/// </summary>
	public class Batch
	{
		#region saved properties (from database)
		public virtual int Id { get; protected set; }
		public virtual int BatchNr { get; set; }
		public virtual string ProgramVersion { set; get; }
		public virtual int TestBenchId { get; set; }
		public virtual string TestBenchName { get; set; }
		public virtual string Address1 { set; get; }
		public virtual string Address2 { set; get; }
		public virtual string Address3 { set; get; }
		public virtual string Address4 { set; get; }
		public virtual string Address5 { set; get; }
		public virtual string UserName { set; get; }
		public virtual int UserNumber { get; set; }
		public virtual string ProcedureName { set; get; }
		public virtual bool IsRemoteProcedure { set; get; }
		public virtual string PurchaseOrder { get; set; }
		public virtual string Workflow { get; set; }
		public virtual string ProcedureDescription { set; get; }
		public virtual int ProcedureRevision {  get; set; }
		public virtual string WatermetersStr { set; get; }
		public virtual string Remark { set; get; }    
		public virtual double SampleDensity { set; get; }
		public virtual double SampleTemp { set; get; }
		public virtual double Buoyancy { set; get; }
		public virtual int Counter6 { get; set; }
		public virtual int Counter7 { get; set; }
		public virtual int Counter8 { get; set; }
		public virtual int Counter9 { get; set; }
		public virtual int Counter10 { get; set; }
		public virtual DateTime StartTime { set; get; }
		public virtual DateTime EndTime { set; get; }
		public virtual DateTime SaveTime { set; get; }
		public virtual bool Dirty { set; get; }
		public virtual bool RsltsSent { set; get; }
		public virtual bool RsltsPrinted { set; get; }
		public virtual bool Compound { get; set; }
		public virtual bool HeatMeter { get; set; }
		#endregion

		#region calculated
		/// <summary>
		/// WriteBinary does not write this list itself; ReadBinary resets it to empty and hands it
		/// to each TestRslt.ReadBinary to fill.
		/// </summary>
		public virtual IList<TestData> Tests {get; set; }
		public virtual IList<WaterMeter> WaterMeters {get; set; }
		public virtual IList<TestRslt> TestRslts {get; set; }
		#endregion
		
		/// <summary>
		/// A test is dropped only when its name both starts with '[' and contains ']'; so "[AB]1"
		/// is dropped, while "Q1", "[AB" with no closing bracket and an empty name are all kept.
		/// </summary>
		public virtual IList<TestData> RegularTests()
		{
			IList<TestData> tests = new List<TestData>();
			foreach (TestData test in Tests)
			{
                // autoTests use "[" to lead their names
                if ((0 < test.Name.Length && test.Name[0] != '[') || !test.Name.Contains("]"))
                {
                    tests.Add(test);
                }
			}
			return tests;
		}

		/// <summary>
		/// Applies the same name rule as RegularTests, but to each result's Name().
		/// </summary>
		public virtual IList<TestRslt> RegularTestRslts()
		{
    		IList<TestRslt> testRslts = new List<TestRslt>();
			foreach (TestRslt testRslt in TestRslts)
			{
				// autoTests use "[" to lead their names
				if ((0 < testRslt.Name().Length && testRslt.Name()[0] != '[') || !testRslt.Name().Contains("]"))
				{
					testRslts.Add(testRslt);
				}
			}
			return testRslts;
		}

		/// <summary>
		/// Returns auto tests whose name starts with "[" + param + "]", as AutoTestRslts and
		/// WaterMeter.AutoMeterTestRslts do; e.g. param "AB" matches "[AB]1" and "[AB]" but not "[ABC]1".
		/// </summary>
		public virtual IList<TestData> AutoTests(string param)
		{
			// An empty param never matches, because IndexOf("") returns 0, not 1; the length test
			// keeps Name[paramLength + 1] in range before it is read.
			int paramLength = param.Length;
			IList<TestData> tests = new List<TestData>();
			foreach (TestData test in Tests)
			{
				if (paramLength + 1 < test.Name.Length && test.Name[0] == '[' && test.Name.IndexOf(param) == 1 && test.Name[paramLength + 1] == ']')
				{
					tests.Add(test);
				}
			}
			return tests;
		}

		/// <summary>
		/// Uses the AutoTests rule on result names, so for param "AB" it returns "[AB]2" but not
		/// "[ABC]2" or "AB]".
		/// </summary>
		public virtual IList<TestRslt> AutoTestRslts(string param)
		{
			int paramLength = param.Length;
			IList<TestRslt> testRslts = new List<TestRslt>();
			foreach (TestRslt testRslt in TestRslts)
			{
				if (paramLength + 1 < testRslt.Name().Length && testRslt.Name()[0] == '[' && testRslt.Name().IndexOf(param) == 1 && testRslt.Name()[paramLength + 1] == ']')
				{
					testRslts.Add(testRslt);
				}
			}
			return testRslts;
		}

		/// <summary>
		/// A new batch gets empty lists and empty strings, leaves PurchaseOrder and Workflow null,
		/// and takes sample density, temperature and buoyancy from Common.GlobalData as they are at
		/// the moment of construction.
		/// </summary>
		public Batch()
		{
			Tests = new List<TestData>();
			WaterMeters = new List<WaterMeter>();
			TestRslts = new List<TestRslt>();
      
            ProgramVersion = string.Empty;
			TestBenchName = string.Empty;
			Address1 = string.Empty;
			Address2 = string.Empty;
			Address3 = string.Empty;
			Address4 = string.Empty;
			Address5 = string.Empty;
			UserName = string.Empty;
			ProcedureName = string.Empty;
			IsRemoteProcedure = false;
			PurchaseOrder = null;
			ProcedureDescription = string.Empty;
			WatermetersStr = string.Empty;
			Remark = string.Empty;
			SampleDensity = Common.GlobalData.SampleDensity;
			SampleTemp = Common.GlobalData.SampleTemp;
			Buoyancy = Common.GlobalData.Buoyancy;
		}

		/// <summary>
		/// Copies every header field except Id, which stays 0, and starts with empty Tests,
		/// WaterMeters and TestRslts, so the copy carries none of the original's tests, results or
		/// meters.
		/// </summary>
		public Batch(Batch oriBatch)
		{
			BatchNr = oriBatch.BatchNr;
			ProgramVersion = oriBatch.ProgramVersion;
			TestBenchId = oriBatch.TestBenchId;
			TestBenchName = oriBatch.TestBenchName;
			Address1 = oriBatch.Address1;
			Address2 = oriBatch.Address2;
			Address3 = oriBatch.Address3;
			Address4 = oriBatch.Address4;
			Address5 = oriBatch.Address5;
			UserName = oriBatch.UserName;
			UserNumber = oriBatch.UserNumber;
			ProcedureName = oriBatch.ProcedureName;
			IsRemoteProcedure = oriBatch.IsRemoteProcedure;
			PurchaseOrder = oriBatch.PurchaseOrder;
			Workflow = oriBatch.Workflow;
			ProcedureDescription = oriBatch.ProcedureDescription;
			ProcedureRevision = oriBatch.ProcedureRevision;
			WatermetersStr = oriBatch.WatermetersStr;
			Remark = oriBatch.Remark;
			SampleDensity = oriBatch.SampleDensity;
			SampleTemp = oriBatch.SampleTemp;
			Buoyancy = oriBatch.Buoyancy;
			Counter6 = oriBatch.Counter6;
			Counter7 = oriBatch.Counter7;
			Counter8 = oriBatch.Counter8;
			Counter9 = oriBatch.Counter9;
			Counter10 = oriBatch.Counter10;
			StartTime = oriBatch.StartTime;
			EndTime = oriBatch.EndTime;
			SaveTime = oriBatch.SaveTime;
			Dirty = oriBatch.Dirty;
			RsltsSent = oriBatch.RsltsSent;
			RsltsPrinted = oriBatch.RsltsPrinted;
			Compound = oriBatch.Compound;
			HeatMeter = oriBatch.HeatMeter;
			Tests = new List<TestData>();
			WaterMeters = new List<WaterMeter>();
			TestRslts = new List<TestRslt>();
		}

		/// <summary>
		/// Counts meters whose own PassedFromTests() is true; disabled meters are counted here like
		/// any other, unlike in ErrorFlags and InfoFlags.
		/// </summary>
		public virtual int PassedMetersCount()
		{
			int ret = 0;
			foreach (var meter in WaterMeters)
			{
				if (meter.PassedFromTests()) ret++;
			}
			return ret;
		}

		/// <summary>
		/// Any meter that does not pass counts as failed, e.g. 10 meters with 7 passing give 3.
		/// </summary>
		public virtual int FailedMetersCount()
		{
			return WaterMeters.Count - PassedMetersCount();
		}

		/// <summary>
		/// Bitwise OR of the flags of every test result and of each meter that is not Disabled, so
		/// a bit is set if any one of them sets it; e.g. 0x1 from a result and 0x4 from a meter
		/// give 0x5, and no results and no meters give 0.
		/// </summary>
		public virtual long ErrorFlags()
		{
			long errorFlags = 0;
			foreach (var testRslt in TestRslts)
			{
				errorFlags |= testRslt.ErrorFlags;
			}
			foreach (var meter in WaterMeters)
			{
				if (!meter.Disabled)
				{
					errorFlags |= meter.ErrorFlags;
				}
			}
			return errorFlags;
		}

		/// <summary>
		/// Combines info flags by the same rule as ErrorFlags.
		/// </summary>
		public virtual long InfoFlags()
		{
			long infoFlags = 0;
			foreach (var testRslt in TestRslts)
			{
				infoFlags |= testRslt.InfoFlags;
			}
			foreach (var meter in WaterMeters)
			{
				if (!meter.Disabled)
				{
					infoFlags |= meter.InfoFlags;
				}
			}
			return infoFlags;
		}

		/// <summary>
		/// Time-weighted mean over finished results, each weighted by its duration in seconds; a
		/// mean of exactly 0 is treated as no reading and skipped. E.g. 60 s at 20.0 and 120 s at
		/// 23.0 give (1200 + 2760) / 180 = 22.0. Returns 0 when no result qualifies or the total
		/// duration is 0, and unlike the Start and End methods it ignores Publish().
		/// </summary>
		public virtual double AmbTempMean()
		{
			double totalTime = 0;
			double product = 0;
			foreach (var testRslt in TestRslts)
			{
				if (testRslt.TestDone && 0 != testRslt.AmbTempMean)
				{
					double duration = (testRslt.EndTime - testRslt.StartTime).TotalSeconds;
					totalTime += duration;
					product += testRslt.AmbTempMean * duration;
				}
			}
			return 0 == totalTime ? 0.0d : product / totalTime;
		}

		/// <summary>
		/// Pressure counterpart of AmbTempMean, with the same weighting and zero handling.
		/// </summary>
		public virtual double AmbPressMean()
		{
			double totalTime = 0;
			double product = 0;
			foreach (var testRslt in TestRslts)
			{
				if (testRslt.TestDone && 0 != testRslt.AmbPressMean)
				{
					double duration = (testRslt.EndTime - testRslt.StartTime).TotalSeconds;
					totalTime += duration;
					product += testRslt.AmbPressMean * duration;
				}
			}
			return 0 == totalTime ? 0.0d : product / totalTime;
		}

		/// <summary>
		/// Humidity counterpart of AmbTempMean, with the same weighting and zero handling.
		/// </summary>
		public virtual double AmbHumiMean()
		{
			double totalTime = 0;
			double product = 0;
			foreach (var testRslt in TestRslts)
			{
				if (testRslt.TestDone && 0 != testRslt.AmbHumiMean)
				{
					double duration = (testRslt.EndTime - testRslt.StartTime).TotalSeconds;
					totalTime += duration;
					product += testRslt.AmbHumiMean * duration;
				}
			}
			return 0 == totalTime ? 0.0d : product / totalTime;
		}

		/// <summary>
		/// Returns the start temperature of the first result in list order that is marked
		/// Publish.Include and has a non-zero value, or 0 when none qualifies.
		/// </summary>
		public virtual double AmbTempStart()
		{
			for (int i = 0; i < TestRslts.Count; ++i)
			{
				if (Common.Publish.Include == TestRslts[i].Publish() && 0 != TestRslts[i].AmbTempStart)
					return TestRslts[i].AmbTempStart;
			}
			return 0;
		}

		/// <summary>
		/// Pressure counterpart of AmbTempStart, same order and fallback to 0.
		/// </summary>
		public virtual double AmbPressStart()
		{
			for (int i = 0; i < TestRslts.Count; ++i)
			{
				if (Common.Publish.Include == TestRslts[i].Publish() && 0 != TestRslts[i].AmbPressStart)
					return TestRslts[i].AmbPressStart;
			}
			return 0;
		}

		/// <summary>
		/// Humidity counterpart of AmbTempStart, same order and fallback to 0.
		/// </summary>
		public virtual double AmbHumiStart()
		{
			for (int i = 0; i < TestRslts.Count; ++i)
			{
				if (Common.Publish.Include == TestRslts[i].Publish() && 0 != TestRslts[i].AmbHumiStart)
					return TestRslts[i].AmbHumiStart;
			}
			return 0;
		}

		/// <summary>
		/// Scans from the end of the list backwards, so it returns the end temperature of the last
		/// published result with a non-zero value, or 0.
		/// </summary>
		public virtual double AmbTempEnd()
		{
			for (int i = TestRslts.Count - 1; 0 <= i; --i)
			{
				if (Common.Publish.Include == TestRslts[i].Publish() && 0 != TestRslts[i].AmbTempEnd)
					return TestRslts[i].AmbTempEnd;
			}
			return 0;
		}

		/// <summary>
		/// Pressure counterpart of AmbTempEnd, scanning backwards with fallback to 0.
		/// </summary>
		public virtual double AmbPressEnd()
		{
			for (int i = TestRslts.Count - 1; 0 <= i; --i)
			{
				if (Common.Publish.Include == TestRslts[i].Publish() && 0 != TestRslts[i].AmbPressEnd)
					return TestRslts[i].AmbPressEnd;
			}
			return 0;
		}

		/// <summary>
		/// Humidity counterpart of AmbTempEnd, scanning backwards with fallback to 0.
		/// </summary>
		public virtual double AmbHumiEnd()
		{
			for (int i = TestRslts.Count - 1; 0 <= i; --i)
			{
				if (Common.Publish.Include == TestRslts[i].Publish() && 0 != TestRslts[i].AmbHumiEnd)
					return TestRslts[i].AmbHumiEnd;
			}
			return 0;
		}

		/// <summary>
		/// Method GetTestRslt
		/// </summary>
		/// <param name="name">
		/// Name of the operation to return the result as it appears on the protocol's printout (e.g. s1qs, s1q1, etc.). </param>
		/// <param name="part">
		/// Repetition (one based) to specify which specified result to return. This only matters if this result is part of a composite procedure with more than one part. </param>
		/// <returns>Test result or null</returns>
		public virtual TestRslt GetTestRslt(string name, int part)
		{
            // Returns corresponding test result if found
			foreach (var testRslt in this.TestRslts)
			{
				// The first result matching both part and name wins; string.Equals compares
				// ordinally and case-sensitively.
				if (part == testRslt.Part && name.Equals(testRslt.Name()))
					return testRslt;
			}
			return null;
		}

		public override string ToString()
		{
			// The duration is EndTime minus StartTime in seconds, so it comes out negative if
			// EndTime is the earlier time.
			return string.Format("Batch {0} ({1}s) Start {2}, End {3}, Proc={4}",
				BatchNr, (EndTime - StartTime).TotalSeconds, StartTime, EndTime, ProcedureName);
		}

		public virtual string ToString(int i)
		{
			// "(R)" is appended directly after ProcedureName for a remote procedure, so procedure
			// X prints as ProcedureName=X(R).
			return
				string.Format("Batch: BatchNr={0} ProgramVersion={1} TestBenchId={2} UserName={3} UserNumber={4} ProcedureName={5}{6} ProcRev={7} Remark={8} RealDensity={9} AtTemperature={10} Buoyancy={11} StartTime={12} EndTime={13} Dirty={14} RsltsSent={15} RsltsPrinted={16}",
					BatchNr, ProgramVersion, TestBenchId, UserName, UserNumber, ProcedureName, IsRemoteProcedure ? "(R)" : "", ProcedureRevision, Remark, SampleDensity, SampleTemp,
					Buoyancy, StartTime, EndTime, Dirty, RsltsSent, RsltsPrinted);
		}

		/// <summary>
		/// The order of writes here is the stream format and must match ReadBinary field for field;
		/// BinaryWriter prefixes each string with its length, and null strings are written as
		/// empty, so they read back as "" rather than null. PurchaseOrder, Workflow and Tests are
		/// not written, and ReadBinary does not set PurchaseOrder or Workflow.
		/// </summary>
		public virtual void WriteBinary(System.IO.BinaryWriter writer)
		{
			// These four fields come first because ReadStart reads them on their own.
			writer.Write(BatchNr);
			writer.Write(ProgramVersion != null ? ProgramVersion : string.Empty);
			writer.Write(ProcedureName != null ? ProcedureName : string.Empty);
			writer.Write(IsRemoteProcedure);
			writer.Write(Id);
            writer.Write(TestBenchId);
            writer.Write(TestBenchName != null ? TestBenchName : string.Empty);
            writer.Write(Address1 != null ? Address1 : string.Empty);
            writer.Write(Address2 != null ? Address2 : string.Empty);
            writer.Write(Address3 != null ? Address3 : string.Empty);
            writer.Write(Address4 != null ? Address4 : string.Empty);
            writer.Write(Address5 != null ? Address5 : string.Empty);
            writer.Write(UserName != null ? UserName : string.Empty);
            writer.Write(UserNumber);
            writer.Write(ProcedureDescription != null ? ProcedureDescription : string.Empty);
            writer.Write(ProcedureRevision);
            writer.Write(WatermetersStr != null ? WatermetersStr : string.Empty);
            writer.Write(Remark != null ? Remark : string.Empty);
            writer.Write(SampleDensity);
			writer.Write(SampleTemp);
			writer.Write(Buoyancy);
			writer.Write(Counter6);
			writer.Write(Counter7);
			writer.Write(Counter8);
			writer.Write(Counter9);
			writer.Write(Counter10);
			// Times are stored as text in the round-trip format, which keeps sub-second precision
			// and reads back under any culture.
			writer.Write(StartTime.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
			writer.Write(EndTime.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
			writer.Write(SaveTime.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
			writer.Write(Dirty);
			writer.Write(RsltsSent);
			writer.Write(RsltsPrinted);
			writer.Write(Compound);
			writer.Write(HeatMeter);

            // Tests is a list of TestData
			IList<TestData> testList = new List<TestData>();

            // Write the test results to binary
            writer.Write(TestRslts.Count);
			// The count goes before the items so ReadBinary knows how many results to read; each
			// result writes itself, and one fresh list is passed to all of them.
			foreach (var testRslt in TestRslts)
			{
				testRslt.WriteBinary(writer, testList);
			}

			// Write water meter data
			IList<WaterMeterData> waterMeterList = new List<WaterMeterData>();
            // Write number of water meters
			writer.Write(WaterMeters.Count);  
			// Meters come after the results to match ReadBinary, which needs the results already
			// read to pass to WaterMeter.ReadBinary.
			foreach (WaterMeter waterMeter in WaterMeters)
			{
				waterMeter.WriteBinary(writer, waterMeterList);
			}
			
		}

		/// <summary>
		/// Reads only the four leading fields that WriteBinary puts first, so the reader must be at
		/// the start of a batch record; ReadBinary calls it before anything else.
		/// </summary>
		public static void ReadStart(BinaryReader reader, out int batchNr, out string programVersion, out string procedureName, out bool isRemoteProcedure)
		{
      batchNr = reader.ReadInt32();
      programVersion = reader.ReadString();
      procedureName = reader.ReadString();
      isRemoteProcedure = reader.ReadBoolean();
		}

		public virtual void ReadBinary(System.IO.BinaryReader reader)
		{
			int batchNr;
			string programVersion;
			string procedureName;
			bool isRemoteProcedure;
			ReadStart(reader, out batchNr, out programVersion, out procedureName, out isRemoteProcedure);
			BatchNr = batchNr;
			ProgramVersion = programVersion;
			ProcedureName = procedureName;
			IsRemoteProcedure = isRemoteProcedure;
			Id = reader.ReadInt32();
            TestBenchId = reader.ReadInt32();
            TestBenchName = reader.ReadString();
            Address1 = reader.ReadString();
            Address2 = reader.ReadString();
            Address3 = reader.ReadString();
            Address4 = reader.ReadString();
            Address5 = reader.ReadString();
            UserName = reader.ReadString();
            UserNumber = reader.ReadInt32();
            ProcedureDescription = reader.ReadString();
            ProcedureRevision = reader.ReadInt32();
            WatermetersStr = reader.ReadString();
            Remark = reader.ReadString();
            SampleDensity = reader.ReadDouble();
            SampleTemp = reader.ReadDouble();
            Buoyancy = reader.ReadDouble();
			Counter6 = reader.ReadInt32();
			Counter7 = reader.ReadInt32();
			Counter8 = reader.ReadInt32();
			Counter9 = reader.ReadInt32();
			Counter10 = reader.ReadInt32();
			// RoundtripKind restores the DateTimeKind carried by the "o" text, so a UTC or local
			// time reads back with the same kind.
			StartTime = DateTime.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind);
			EndTime = DateTime.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind);
			SaveTime = DateTime.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind);
			Dirty = reader.ReadBoolean();
			RsltsSent = reader.ReadBoolean();
			RsltsPrinted = reader.ReadBoolean();
			Compound = reader.ReadBoolean();
			HeatMeter = reader.ReadBoolean();

			// Tests is a list of TestData
			Tests = new List<TestData>();

			// Load all test results
			int count = reader.ReadInt32();
			// Each result is read into a new object and then given a back-reference to this batch;
			// Tests was reset above and is passed in, so anything the result reader adds ends up
			// in this batch's Tests.
			TestRslts = new List<TestRslt>();
			for (int i = 0; i < count; ++i)
			{
				TestRslts.Add(new TestRslt());
				TestRslts[i].ReadBinary(reader, this.Tests);
				TestRslts[i].Batch = this;
			}

			// Read water meters
			IList<WaterMeterData> waterMeterList = new List<WaterMeterData>();
			// Meters must be read after TestRslts is complete, because each WaterMeter.ReadBinary
			// receives that list; one WaterMeterData list is shared by all meters.
			count = reader.ReadInt32();
			WaterMeters = new List<WaterMeter>();
			for (int i = 0; i < count; ++i)
			{
				WaterMeters.Add(new WaterMeter());
				WaterMeters[i].ReadBinary(reader, waterMeterList, TestRslts);
				WaterMeters[i].Batch = this;
			}
		}
	}
}
