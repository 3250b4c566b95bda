namespace SharedDatabase.Entities
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.IO;
	using System.Text;

	using Common;
	using SharedDatabase.Output;

	/// <summary>
	/// Domain entity class for table T_WaterMeter
	/// </summary>
	public class WaterMeter
	{
		#region Explicite properties (mapping not in the class map found because of naming convention)

		/// <summary>
		/// Primary key
		/// </summary>
		public virtual int Id { get; protected set; }

		#endregion Explicite properties

		/// <summary>
		/// Serialnumber of watermeter
		/// </summary>
		public virtual string SerialNr { get; set; }

		/// <summary>
		/// Auxiliary serialnumber of watermeter
		/// </summary>
		public virtual string SerialNrAux { get; set; }

		/// <summary>
		/// Radio address
		/// </summary>
		public virtual string RadioAddress { get; set; }

		/// <summary>
		/// Purchase Order
		/// </summary>
		public virtual string PurchaseOrder { get; set; }

		/// <summary>
		/// Year Of Production
		/// </summary>
		public virtual int YearOfProduction { get; set; }

		/// <summary>
		/// Watermeter position in Bench
		/// </summary>
		public virtual int WMPosition { get; set; }

		/// <summary>
		/// End State at the end of test
		/// </summary>
		/// <remarks>In case of Dual meter: End State of first meter</remarks>
		public virtual string EndState { get; set; }

		/// <summary>
		/// End State at the end of test for second meter of a compound water meter
		/// </summary>
		public virtual string EndStateAux { get; set; }

		/// <summary>
		/// Calibration flow rate Q rise
		/// </summary>
		public virtual double QRise { get; set; }

		/// <summary>
		/// Calibration flow rate Q fall
		/// </summary>
		public virtual double QFall { get; set; }

		/// <summary>
		/// Error Flags as reported by testbench scripts
		/// </summary>
		public virtual long ErrorFlags { get; set; }

		/// <summary>
		/// Info Flags as reported by testbench scripts
		/// </summary>
		public virtual long InfoFlags { get; set; }

		/// <summary>
		/// Passed flag as reported by testbench scripts
		/// </summary>
		public virtual bool Passed { get; set; }

		/// <summary>
		/// Result code as reported by testbench scripts
		/// </summary>
		public virtual int ResultCode { get; set; }

		/// <summary>
		/// Archive path
		/// </summary>
		public virtual string ArchivePath { get; set; }

		/// <summary>
		/// Remark, optional
		/// </summary>
		public virtual string Remark { get; set; }

		/// <summary>
		/// Assigned serial number
		/// </summary>
		public virtual int AssignedSerialNr { get; set; }

		/// <summary>
		/// Serial Number Prefix
		/// </summary>
		public virtual string Prefix { get; set; }

		/// <summary>
		/// Serial Number Suffix
		/// </summary>
		public virtual string Suffix { get; set; }

		/// <summary>
		/// Complete Serial Number
		/// </summary>
		public virtual string CompleteSerialNr { get; set; }

		/// <summary>
		/// Original Radio Address
		/// </summary>
		public virtual string OriRadioAddress { get; set; }

		/// <summary>
		/// Water Meter Type Revision
		/// </summary>
		public virtual int WMTypeRevision { get; set; }

		/// <summary>
		/// Prüfansstoss value read from watermeter
		/// </summary>
		public virtual int Pruefindex { get; set; }

		/// <summary>
		/// Hydrauliche prüfung counter value from watermeter
		/// </summary>
		public virtual int HydrPruefung { get; set; }

		/// <summary>
		/// RawTestInfos
		/// </summary>
		public virtual object RawTestInfos { get; set; }

		/// <summary>
		/// CompleteTestInfos
		/// </summary>
		public virtual object CompleteTestInfos { get; set; }

		/// <summary>
		/// Workflow step name
		/// </summary>
		public virtual string Workflow { get; set; }

		/// <summary>
		/// True if at least one previous test for this Wm has gone NOK
		/// </summary>
		public virtual bool LastRecordIsNok { get; set; }

		/// <summary>
		/// True if this water meter shall print a printed label
		/// </summary>
		public virtual bool PrintLabel { get; set; }

		/// <summary>
		/// Water Meter Datas
		/// </summary>
		public virtual WaterMeterData WaterMeterData { get; set; }

		/// <summary>
		/// Associated Batch
		/// </summary>
		public virtual Batch Batch { get; set; }

		/// <summary>
		/// List of tests that are to be performed on a watermeter
		/// </summary>
		public virtual IList<MeterTestRslt> MeterTestRslts { get; set; }

		/// <summary>
		/// Get EndStateAux or empty string if not a compound water meter
		/// </summary>
		/// <returns>End State</returns>
		public virtual string GetEndStateAux()
		{
			// Start state and aux end state share the EndStateAux field. Compound meters use it as
			// the second end state, other meters as the start state.
			return Compound() ? EndStateAux : string.Empty;
		}

		/// <summary>
		/// Set EndStateAux property if water meter is compound
		/// </summary>
		/// <param name="s">String to be set</param>
		public virtual void SetEndStateAux(string s)
		{
			// On a meter that is not compound the call is ignored, so the start state stored in
			// the same field is not overwritten.
			if (Compound())
			{
				EndStateAux = s;
			}
		}

		/// <summary>
		/// Get StarState or empty string if a compound water meter
		/// </summary>
		/// <returns>StartState</returns>
		public virtual string GetStartState()
		{
			return Compound() ? string.Empty : EndStateAux;
		}

		/// <summary>
		/// Set StartState property if water meter is not compound
		/// </summary>
		/// <param name="s">String to be set</param>
		/// <remarks>Assumption: There is no API to store a proper WM start state</remarks>
		public virtual void SetStartState(string s)
		{
			// On a compound meter the call is ignored, so the second end state is not overwritten.
			if (!Compound())
			{
				EndStateAux = s;
			}
		}

		/// <summary>
		/// Gets watermeter product name
		/// </summary>
		/// <returns>string Product Name</returns>
		public virtual string ProductName()
		{
			return this.WaterMeterData.ProductName;
		}

		/// <summary>
		/// Gets watermeter Producer
		/// </summary>
		/// <returns>string Producer</returns>
		public virtual string Producer()
		{
			return this.WaterMeterData.Producer;
		}

		/// <summary>
		/// Gets watermeter metrological class
		/// </summary>
		/// <returns>string watermeter metrological class</returns>
		public virtual string MetrologicalClass()
		{
			return this.WaterMeterData.MetrologicalClass;
		}

		/// <summary>
		/// Gets watermeter approval info 
		/// </summary>
		/// <returns>string approval info</returns>
		public virtual string ApprovalInfo()
		{
			return this.WaterMeterData.ApprovalInfo;
		}

		/// <summary>
		/// Gets watermeter Qnames
		/// </summary>
		/// <returns>Qnames</returns>
		public virtual Common.FlowNames Qnames()
		{
			return (Common.FlowNames)this.WaterMeterData.Qnames;
		}

		/// <summary>
		/// Gets watermeter Q4 Max
		/// </summary>
		/// <returns>double Q4 Max</returns>
		public virtual double Q4_Qmax()
		{
			return this.WaterMeterData.Q4_Qmax;
		}

		/// <summary>
		/// Gets watermeter Q3 N
		/// </summary>
		/// <returns>double Q3 N</returns>
		public virtual double Q3_Qn()
		{
			return this.WaterMeterData.Q3_Qn;
		}

		/// <summary>
		/// Gets watermeter Q2 T
		/// </summary>
		/// <returns>double Q2 T</returns>
		public virtual double Q2_Qt()
		{
			return this.WaterMeterData.Q2_Qt;
		}

		/// <summary>
		/// Gets watermeter Q1 Min
		/// </summary>
		/// <returns>double Q1 Min</returns>
		public virtual double Q1_Qmin()
		{
			return this.WaterMeterData.Q1_Qmin;
		}

		/// <summary>
		/// Gets watermeter error limit high for Q
		/// </summary>
		/// <returns>double error limit high for Q</returns>
		public virtual double ErrLimHiQ()
		{
			return this.WaterMeterData.ErrLimHiQ;
		}

		/// <summary>
		/// Gets watermeter error limit low for Q
		/// </summary>
		/// <returns>double error limit low for Q</returns>
		public virtual double ErrLimLoQ()
		{
			return this.WaterMeterData.ErrLimLoQ;
		}

		/// <summary>
		/// Gets watermeter Compound flag
		/// </summary>
		/// <returns>bool Compound</returns>
		public virtual bool Compound()
		{
			return this.WaterMeterData.Compound;
		}

		/// <summary>
		/// Gets watermeter Heat flag
		/// </summary>
		/// <returns>bool Heat</returns>
		public virtual bool HeatMeter()
		{
			return this.WaterMeterData.HeatMeter;
		}

		/// <summary>
		/// Gets auxiliary watermeter producer name. Used in case of a compound meter, e.g. dual meter
		/// </summary>
		/// <returns>Aux producer name</returns>
		public virtual string ProducerAux()
		{
			return this.WaterMeterData.ProducerAux;
		}

		/// <summary>
		/// Gets auxiliary watermeter Q3
		/// </summary>
		/// <returns>double Q3 N</returns>
		public virtual double Q3_Qn_Aux()
		{
			return this.WaterMeterData.Q3_Qn_Aux;
		}

		/// <summary>
		/// Gets auxiliary watermeter metrologic class. Used in case of a compound meter, e.g. dual meter
		/// </summary>
		/// <returns>Aux metrological class</returns>
		public virtual string MetrologicalClassAux()
		{
			return this.WaterMeterData.MetrologicalClassAux;
		}

		/// <summary>
		/// Gets auxiliary watermeter approval info. Used in case of a compound meter, e.g. dual meter
		/// </summary>
		/// <returns>Aux approval info</returns>
		public virtual string ApprovalInfoAux()
		{
			return this.WaterMeterData.ApprovalInfoAux;
		}

		/// <summary>
		/// Gets Batch.Nr
		/// </summary>
		/// <returns>int BatchNr</returns>
		public virtual int BatchNr()
		{
			return this.Batch.BatchNr;
		}

		/// <summary>
		/// Gets Batch.TestBenchId
		/// </summary>
		/// <returns>int TestBenchId</returns>
		public virtual int BenchId()
		{
			return this.Batch.TestBenchId;
		}

		/// <summary>
		/// Gets Batch.ProcedureName
		/// </summary>
		/// <returns>string ProcedureName</returns>
		public virtual string ProcedureName()
		{
			return this.Batch.ProcedureName;
		}

		/// <summary>
		/// Gets Batch.ProcedureRevision
		/// </summary>
		/// <returns>int ProcedureRevision</returns>
		public virtual int ProcedureRevision()
		{
			return this.Batch.ProcedureRevision;
		}

		/// <summary>
		/// Gets Batch.StartTime
		/// </summary>
		/// <returns>DateTime StartTime</returns>
		public virtual DateTime StartTime()
		{
			return this.Batch.StartTime;
		}

		/// <summary>
		/// Gets Batch.EndTime
		/// </summary>
		/// <returns>DateTime </returns>
		public virtual DateTime EndTime()
		{
			return this.Batch.EndTime;
		}

		/// <summary>
		/// Gets regular tests to be done on WM
		/// </summary>
		/// <returns>list of MeterTestRslt</returns>
		public virtual IList<MeterTestRslt> RegularMeterTestRslts()
		{
			IList<MeterTestRslt> list = new List<MeterTestRslt>();

			foreach (MeterTestRslt mtr in this.MeterTestRslts)
			{
				// A test counts as regular when its name is empty, does not start with '[', or has
				// no ']' anywhere. "[20]Test" is excluded. "Flow[1]" and "[abc" stay regular.
				if (0 >= mtr.Name().Length || ('[' != mtr.Name()[0]) || !mtr.Name().Contains("]"))
				{
					list.Add(mtr);
				}
			}

			return list;
		}

		/// <summary>
		/// Gets auto tests to be done on WM.
		/// The returned list includes entries like "[20]Test 200l/h[54]Test 540 l/h[11]Test word 10"
		/// for auto tests identified by their sub-steps index
		/// </summary>
		/// <param name="param">index</param>
		/// <returns>list of MeterTestRslt</returns>
		public virtual IList<MeterTestRslt> AutoMeterTestRslts(string param)
		{
			int paramLength = param.Length;
			IList<MeterTestRslt> list = new List<MeterTestRslt>();

			foreach (MeterTestRslt mtr in this.MeterTestRslts)
			{
				// Matches names of the form '[' + param + ']'. With param "20", paramLength is 2: the
				// name must be longer than 3 characters, param must first appear at position 1,
				// and position 3 must be ']'. "[20]Test" matches; "[205]x" does not. A null param
				// throws.
				if ((paramLength + 1 < mtr.Name().Length) && ('[' == mtr.Name()[0]) && (1 == mtr.Name().IndexOf(param)) && (']' == mtr.Name()[paramLength + 1]))
				{
					list.Add(mtr);
				}
			}

			return list;
		}

		/// <summary>
		/// Error flags as evaluated from test's error flags from test benches
		/// </summary>
		/// <returns>The Error Flags</returns>
		public virtual long ErrorFlagsFromTests()
		{
			long errorFlags = 0;
			foreach (MeterTestRslt mtr in this.MeterTestRslts)
			{
				// Only tests that are both chosen for evaluation and done add their flags. This
				// matches the info flags below.
				if (mtr.Evaluate() && mtr.TestDone)
				{
					errorFlags |= mtr.TestRslt.ErrorFlags;
				}
			}

			return errorFlags;
		}

		/// <summary>
		/// Error flags summary from test benches and from watermeter
		/// </summary>
		/// <returns>Error Flags from tests | Error flags from watermeter</returns>
		public virtual long ErrorFlagsFromTestsAndWM()
		{
			return (this.ErrorFlagsFromTests() | this.ErrorFlags);
		}

		/// <summary>
		/// String denoting the error flags
		/// </summary>
		/// <returns>Error flag string</returns>
		public virtual string ErrorFlagsStr()
		{
			string errorFlagsStr = Utils.ErrorFlagsStr(this.ErrorFlagsFromTestsAndWM());
			return string.IsNullOrEmpty(errorFlagsStr) ? "brak" : errorFlagsStr;
		}

		/// <summary>
		/// Info flags as evaluated from test's info flags from test benches
		/// </summary>
		/// <returns>The Info Flags</returns>
		public virtual long InfoFlagsFromTests()
		{
			long infoFlags = 0;
			foreach (MeterTestRslt mtr in this.MeterTestRslts)
			{
				if (mtr.Evaluate() && mtr.TestDone)
				{
					infoFlags |= mtr.TestRslt.InfoFlags;
				}
			}

			return infoFlags;
		}

		/// <summary>
		/// Info flags summary from test benches and from watermeter
		/// </summary>
		/// <returns>Info Flags from tests | Info flags from watermeter</returns>
		public virtual long InfoFlagsFromTestsAndWM()
		{
			return (this.InfoFlagsFromTests() | this.InfoFlags);
		}

		/// <summary>
		/// String denoting the info flags
		/// </summary>
		/// <returns>Info flag string</returns>
		public virtual string InfoFlagsStr()
		{
			return Utils.ErrorFlagsStr(this.InfoFlagsFromTestsAndWM());
		}

		/// <summary>
		/// String denoting the error flags if not passed or "Passed"
		/// </summary>
		/// <returns>Passed or Error flag string</returns>
		public virtual string PassedOrErrorFlagsStr()
		{
			string errorFlagsStr = Utils.ErrorFlagsStr(this.ErrorFlagsFromTestsAndWM());
			// With no error flags this returns Text4 followed by the passed colour string. That
			// uses the stored Passed property, not PassedFromTests.
			return string.IsNullOrEmpty(errorFlagsStr) ? this.WaterMeterData.Text4 + this.PassedColorStr(null) : errorFlagsStr;
		}

		/// <summary>
		/// String denoting the error flags
		/// </summary>
		/// <returns>Error flag string</returns>
		/// <remarks>Same as ErrorFlagsStr() but with failed test name</remarks>
		public virtual string ErrorFlagsStrEx()
		{
			StringBuilder s = new StringBuilder();
			foreach (MeterTestRslt mtr in this.MeterTestRslts)
			{
				if (mtr.Evaluate() && mtr.TestDone && !mtr.Passed)
				{
					s.Append(mtr.Name());
					s.Append(" ");
				}
			}

			s.Append(Utils.ErrorFlagsStr(this.ErrorFlagsFromTestsAndWM()));
			return s.ToString();
		}

		/// <summary>
		/// Passed as evaluated from test's passed flags from test benches and no errors on watermeter
		/// </summary>
		/// <returns>Passed status</returns>
		/// <remarks>Evaluation only for tests chosen for evaluation: result is not required for "faked" tests</remarks>
		public virtual bool PassedFromTests()
		{
			// Starts false if any error flag is set, from tests or from the meter. After that, any
			// evaluated test that failed or was not done also fails the meter. Tests not chosen
			// for evaluation are ignored.
			bool passed = 0 == this.ErrorFlagsFromTestsAndWM();
			foreach (MeterTestRslt mtr in this.MeterTestRslts)
			{
				if (mtr.Evaluate() && (!mtr.Passed || !mtr.TestDone))
				{
					passed = false;
					break;
				}
			}

			return passed;
		}

		/// <summary>
		/// 3 Tri-state boolean; "Ok", ("Ok but a bit close to the limit"), "Not Ok".
		/// </summary>
		/// <returns>OK status</returns>
		/// <remarks>Evaluation only for tests chosen for evaluation: result is not required for "faked" tests</remarks>
		public virtual Common.ThreeState ThreeStateFromTests()
		{
			Common.ThreeState ok = Common.ThreeState.Ok; // Optimistic at first
			if (0 != this.ErrorFlagsFromTestsAndWM())
			{
				ok = Common.ThreeState.Nok;
			}

			foreach (MeterTestRslt mtr in this.MeterTestRslts)
			{
				if (mtr.Evaluate())
				{
					// A test that was not done, or whose error is outside [ErrLimLo, ErrLimHi],
					// makes the result Nok. Nok is never raised back up.
					if (!mtr.TestDone || (mtr.Error < mtr.ErrLimLo() || mtr.Error > mtr.ErrLimHi()))
					{
						ok = Common.ThreeState.Nok;
					}
					else if (ok == Common.ThreeState.Ok && (mtr.Error < mtr.ErrLimLo() + mtr.Uncertainty() || mtr.Error > mtr.ErrLimHi() - mtr.Uncertainty()))
					{
						ok = Common.ThreeState.OkClose;
					}
				}
			}

			return ok;
		}

		/// <summary>
		/// Whether all tests are completed
		/// </summary>
		/// <returns>complete status</returns>
		/// <remarks>Evaluation only for tests chosen for evaluation: result is not required for "faked" tests</remarks>
		public virtual bool CompletedFromTests()
		{
			bool completed = true;
			foreach (MeterTestRslt mtr in this.MeterTestRslts)
			{
				if (mtr.Evaluate() && !mtr.TestDone)
				{
					completed = false;
					break;
				}
			}

			return completed;
		}

		/// <summary>
		/// String denoting the passed state
		/// </summary>
		/// <param name="yesNoFormatOrEmpty">empty string or format consisting of Yes string or both Yes and No strings separated by ~</param>
		/// <returns>Yes or No string</returns>
		public virtual string PassedColorStr(string yesNoFormatOrEmpty)
		{
			if (string.IsNullOrEmpty(yesNoFormatOrEmpty))
			{
				return Utils.PassedColorStr(this.Passed, true);
			}
			else
			{
				string[] setOfStrings = yesNoFormatOrEmpty.Split('~');
				// An empty part after '~' is used as is. "Ja" gives "Ja" when passed and
				// Strings.No when not. "Ja~Nein" gives "Nein" when not passed.
				return this.Passed ? setOfStrings[0] : (setOfStrings.Length >= 2) ? setOfStrings[1] : Resources.Strings.No;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether disabled
		/// </summary>
		public virtual bool Disabled { get; set; }

		/// <summary>
		/// Gets MeterTestRslt by name (if none matches return null)
		/// </summary>
		/// <param name="testName">String denoting test name</param>
		/// <returns>MeterTestRslt</returns>
		public virtual MeterTestRslt GetMeterTestRslt(string testName)
		{
			return GetMeterTestRslt(testName, Common.CompoundMeterId.Both);
		}

		/// <summary>
		/// Gets MeterTestRslt by name and "CompoundMeterId" (if none matches return null)
		/// </summary>
		/// <param name="testName">String denoting test name</param>
		/// <param name="meterId">CompoundMeterId</param>
		/// <returns>MeterTestRslt</returns>
		public virtual MeterTestRslt GetMeterTestRslt(string testName, Common.CompoundMeterId meterId)
		{
			// A disabled position hides all its tests from name lookup. This also affects the
			// Get/TryGetTestRslt wrappers and CopyContentFrom.
			if (string.IsNullOrEmpty(testName))
			{
				return null;
			}
			else if (this.Disabled)
			{
				return null;
			}
			else
			{
				//So: The wm requests a certain test by name. If there are several tests with that name (e.g. 
				//because it's a compound meter and each meter undergoes a separate test) then the CompountMeterId
				//is used for the desicion which test should be responsible.

				string nameLower = testName.ToLower();
				foreach (MeterTestRslt mtr in this.MeterTestRslts)
				{
					// The name match ignores case. The first matching entry in list order wins.
					if (mtr.Name().ToLower().Equals(nameLower))
					{
						if (((int)meterId == mtr.CompoundMeterId))
						{
							return mtr;
						}
						else if (meterId == Common.CompoundMeterId.Both && mtr.CompoundMeterId == (int)Common.CompoundMeterId.Neither)
						{
							//Tests that are not related to a compound meter will always return their rslt if named requested.
							return mtr;
						}
						else if (meterId == Common.CompoundMeterId.Both && mtr.CompoundMeterId == (int)Common.CompoundMeterId.Primary)
						{
							//Backwards compatiblity (old code didn't set the compound meter id and published for one meter only), capitulate.
							return mtr;
						}
						else if (meterId == Common.CompoundMeterId.Both && mtr.CompoundMeterId == (int)Common.CompoundMeterId.Secondary)
						{
							//Backwards compatiblity (old code didn't set the compound meter id and published for one meter only), capitulate.
							return mtr;
						}
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Gets TestRslt by name (if none matches return null)
		/// </summary>
		/// <param name="testName">String denoting test name</param>
		/// <returns>TestRslt</returns>
		public virtual TestRslt GetTestRslt(string testName)
		{
			MeterTestRslt rslt = this.GetMeterTestRslt(testName);
			if (rslt != null)
			{
				return rslt.TestRslt;
			}

			return null;
		}

		/// <summary>
		/// Tries to get TestRslt by name
		/// </summary>
		/// <param name="testName">String denoting test name</param>
		/// <param name="testRslt">TestRslt</param>
		/// <returns>True if found</returns>
		public virtual bool TryGetTestRslt(string testName, out TestRslt testRslt)
		{
			MeterTestRslt mtr = this.GetMeterTestRslt(testName);
			if (null != mtr)
			{
				testRslt = mtr.TestRslt;
				return true;
			}

			testRslt = null;
			return false;
		}

		/// <summary>
		/// Gets TestData by name (if none matches return null)
		/// </summary>
		/// <param name="testName">String denoting test name</param>
		/// <returns>TestData</returns>
		public virtual TestData GetTestData(string testName)
		{
			foreach (MeterTestRslt mtr in this.MeterTestRslts)
			{
				// Unlike GetMeterTestRslt, this compares TestData.Name with case and ignores
				// Disabled. It assumes every entry has TestRslt and TestData set.
				if (mtr.TestRslt.TestData.Name == testName)
				{
					return mtr.TestRslt.TestData;
				}
			}

			return null;
		}

		/// <summary>
		/// Tries to get TestData by name
		/// </summary>
		/// <param name="testName">String denoting test name</param>
		/// <param name="testData">TestData</param>
		/// <returns>True if found</returns>
		public virtual bool TryGetTestData(string testName, out TestData testData)
		{
			foreach (MeterTestRslt mtr in this.MeterTestRslts)
			{
				if (mtr.TestRslt.TestData.Name == testName)
				{
					testData = mtr.TestRslt.TestData;
					return true;
				}
			}

			testData = null;
			return false;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="WaterMeter"/> class.
		/// Default constructor
		/// Required as property less public due to use by NHibernate reflection
		/// </summary>
		public WaterMeter()
		{
			// Starting every string as empty keeps WriteBinary and the mapping free of nulls.
			// PrintLabel defaults to true.
			this.MeterTestRslts = new List<MeterTestRslt>();
			this.AssignedSerialNr = 0;

			this.Prefix = string.Empty;
			this.Suffix = string.Empty;
			this.CompleteSerialNr = string.Empty;
			this.WMTypeRevision = 0;
			this.Pruefindex = 0;
			this.HydrPruefung = 0;
			this.RawTestInfos = null;
			this.CompleteTestInfos = null;
			this.Workflow = string.Empty;
			this.ErrorFlags = 0;
			this.InfoFlags = 0;
			this.LastRecordIsNok = false;
			this.SerialNr = string.Empty;
			this.SerialNrAux = string.Empty;
			this.RadioAddress = string.Empty;
			this.ArchivePath = string.Empty;

			// For compatibility with the property maps somehow make it non nullable.
			this.PurchaseOrder = string.Empty;
			this.EndState = string.Empty;
			this.EndStateAux = string.Empty;
			this.Remark = string.Empty;
			this.PrintLabel = true;
		}

		/// <summary>
		/// Copy contibutes from other instance
		/// </summary>
		/// <param name="src">instance to copy from</param>
		public virtual void CopyContentFrom(WaterMeter src)
		{
			if (null != src)
			{
				// Do not copy ID, we must not update it!

				// Copy internal state
				this.SerialNr = src.SerialNr;
				this.SerialNrAux = src.SerialNrAux;
				this.RadioAddress = src.RadioAddress;
				this.PurchaseOrder = src.PurchaseOrder;
				this.YearOfProduction = src.YearOfProduction;
				this.WMPosition = src.WMPosition;
				this.EndState = src.EndState;
				this.EndStateAux = src.EndStateAux;
				this.QRise = src.QRise;
				this.QFall = src.QFall;
				this.ErrorFlags = src.ErrorFlags;
				this.InfoFlags = src.InfoFlags;
				this.Passed = src.Passed;
				this.ResultCode = src.ResultCode;
				this.ArchivePath = src.ArchivePath;
				this.Remark = src.Remark;
				this.AssignedSerialNr = src.AssignedSerialNr;
				this.Prefix = src.Prefix;
				this.Suffix = src.Suffix;
				this.CompleteSerialNr = src.CompleteSerialNr;
				this.OriRadioAddress = src.OriRadioAddress;
				this.WMTypeRevision = src.WMTypeRevision;
				this.Pruefindex = src.Pruefindex;
				this.HydrPruefung = src.HydrPruefung;
				this.RawTestInfos = src.RawTestInfos;
				this.CompleteTestInfos = src.CompleteTestInfos;
				this.Workflow = src.Workflow;
				this.LastRecordIsNok = src.LastRecordIsNok;
				this.PrintLabel = src.PrintLabel;

				// Copy Meter test results (update contents, but do not update IDs)
				foreach (MeterTestRslt mtr in this.MeterTestRslts)
				{
					// Matches on name and this entry's own compound id, so a compound meter's two
					// same-named tests copy from their own counterparts. Entries only in src are
					// not added, and a disabled src copies no results.
					MeterTestRslt other = src.GetMeterTestRslt(mtr.Name(), (Common.CompoundMeterId)mtr.CompoundMeterId);
					if (null != other)
					{
						mtr.CopyContentFrom(other);
						mtr.TestRslt.CopyContentFrom(other.TestRslt);
					}
				}
			}
		}

		/// <summary>
		/// Summary of the instance
		/// </summary>
		/// <returns>string describing the instance</returns>
		public override string ToString()
		{
			StringBuilder s = new StringBuilder(80);
			s.AppendFormat("S/N:{0} ", this.SerialNr);
			foreach (MeterTestRslt mtr in MeterTestRslts)
			{
				s.AppendFormat(" {0}:{1}%", mtr.Name(), mtr.Error.ToString("F2"));
			}

			// Calls into Batch, so ToString throws when Batch is null.
			s.AppendFormat(" test start: {0} {1} batch={2}", this.StartTime().ToShortDateString(), this.StartTime().ToShortTimeString(), this.BatchNr());
			return s.ToString();
		}

		/// <summary>
		/// Get names of all tests which shall be displayed on COMWrapper "Test" column (and related reports)
		/// </summary>
		/// <returns>Test names</returns>
		public virtual IList<string> GetAllDecoratedTestNames()
		{
			IList<string> testNames = new List<string>();
			if (MeterTestRslts != null)
			{
				foreach (var mtr in MeterTestRslts)
				{
					// Tests whose compound id is Both are left out of the displayed names. Only
					// Neither, Primary and Secondary entries pass.
					if ((mtr.CompoundMeterId == (int)Common.CompoundMeterId.Neither || mtr.CompoundMeterId == (int)Common.CompoundMeterId.Primary || mtr.CompoundMeterId == (int)Common.CompoundMeterId.Secondary))
					{
						if (mtr.TestDone && mtr.Publish() != Common.Publish.Neither && mtr.Publish() != Common.Publish.NoPublishNoDisplay)
						{
							testNames.Add(mtr.Name());
						}
					}
				}
			}

			return testNames;
		}

		/// <summary>
		/// Gets a Color and message describing the result of test
		/// </summary>
		/// <param name="maxRepeatsExceeded">Indicates the max repeats has been exceeded</param>
		/// <param name="message">The message of test result</param>
		/// <returns>The color of the result</returns>
		public virtual Color GetColorOfResults(bool maxRepeatsExceeded, out string message)
		{
			Color colorOfResults;

			bool completed = this.CompletedFromTests();
			bool passed = this.PassedFromTests();

			// Check both error flags and test done known...
			if ((this.ErrorFlags & 0x8000000L) != 0)
			{
				// water meter in next step is not ready. E.g. This is a conpound watermeter test and the other part failed.
				message = Resources.Strings.Previous_step_is_missing_or_NOK;
				colorOfResults = ProductionErrorColor;
			}
			else if ((this.ErrorFlags & 0x4000000L) != 0)
			{
				// Watermeter has the wrong revision to enable efficient 2-way testing
				message = Resources.Strings.Wrong_iPerl_counting_direction;
				colorOfResults = WrongDirectionColor;
			}
			else if ((this.ErrorFlags & 0x2000000L) != 0)
			{
				// Watermeter has invalid content for Q2 correction factors.
				message = Resources.Strings.Invalid_Q2_correction_factors;
				colorOfResults = WrongQ2FactorsColor;
			}
			else if (passed)
			{
				message = Resources.Strings.Passed;
				colorOfResults = OkColor;
			}
			else if (completed)
			{
				//test completed but not okay
				if (maxRepeatsExceeded)
				{
					message = Resources.Strings.Test_repetition_count_exceeded_upper_limit;
					colorOfResults = RejectColor;
				}
				else
				{
					message = Resources.Strings.Failed;
					colorOfResults = NokColor;
				}
			}
			else if (Disabled)
			{
				message = Resources.Strings.This_position_is_disabled;
				colorOfResults = NotCompletedColor;
			}
			else
			{
				message = Resources.Strings.Test_in_progress;
				colorOfResults = NotCompletedColor;
			}

			return colorOfResults;
		}

		/// <summary>
		/// Writes this instance's primitive members and references to the supplied writer.
		/// This is copied from ResultOutputFile.WriteBinary() where it was a historical part of the OutputData object
		/// </summary>
		/// <param name="writer">stream to write to</param>
		/// <param name="savedWMDatas">to avoid storing a waterMeterData multiple times, in it is in "savedWMDatas" just skip it.</param>
		public virtual void WriteBinary(BinaryWriter writer, IList<WaterMeterData> savedWMDatas)
		{
			// The layout written here is read back by ReadBinary in exactly this order. Strings
			// are length-prefixed by BinaryWriter, and null strings are written as empty because
			// BinaryWriter.Write(string) throws on null, so after a round trip null comes back as
			// empty.
			writer.Write(this.Id);

			writer.Write(this.SerialNr != null ? this.SerialNr : string.Empty);
			writer.Write(this.SerialNrAux != null ? this.SerialNrAux : string.Empty);
			writer.Write(this.RadioAddress != null ? this.RadioAddress : string.Empty);
			writer.Write(this.PurchaseOrder != null ? this.PurchaseOrder : string.Empty);

			writer.Write(this.YearOfProduction);
			writer.Write(this.WMPosition);

			writer.Write(this.EndState != null ? this.EndState : string.Empty);
			writer.Write(this.EndStateAux != null ? this.EndStateAux : string.Empty);

			writer.Write(this.QRise);
			writer.Write(this.QFall);

			writer.Write(this.ErrorFlags);
			writer.Write(this.InfoFlags);

			writer.Write(this.Passed);
			writer.Write(this.ResultCode);
			writer.Write(this.ArchivePath != null ? this.ArchivePath : string.Empty);
			writer.Write(this.Remark != null ? this.Remark : string.Empty);

			writer.Write(this.AssignedSerialNr);
			writer.Write(this.Prefix != null ? this.Prefix : string.Empty);
			writer.Write(this.Suffix != null ? this.Suffix : string.Empty);
			writer.Write(this.CompleteSerialNr != null ? this.CompleteSerialNr : string.Empty);
			writer.Write(this.OriRadioAddress != null ? this.OriRadioAddress : string.Empty);

			writer.Write(this.WMTypeRevision);
			writer.Write(this.Pruefindex);
			writer.Write(this.HydrPruefung);
			// Only an IList<AlrenoTestInfo> is written. Any other object type in RawTestInfos is
			// written as count 0 and is lost on reload.
			IList<AlrenoTestInfo> rawInfos = this.RawTestInfos as IList<AlrenoTestInfo>;
			writer.Write(null != rawInfos ? rawInfos.Count : 0);
			if (null != rawInfos)
			{
				for (int i = 0; i < rawInfos.Count; i++)
				{
					rawInfos[i].WriteBinary(writer);
				}
			}

			// Only a AlrenoTestInfo array is written. A list or other collection here is written
			// as count 0, although ReadBinary always gives back an array.
			AlrenoTestInfo[] completeInfos = this.CompleteTestInfos as AlrenoTestInfo[];
			writer.Write(null != completeInfos ? completeInfos.Length : 0);
			if (null != completeInfos)
			{
				for (int i = 0; i < completeInfos.Length; i++)
				{
					completeInfos[i].WriteBinary(writer);
				}
			}

			// Workflow is written without the null guard the other strings get, so a null Workflow
			// throws here. The constructor sets it to empty.
			writer.Write(this.Workflow);
			writer.Write(this.LastRecordIsNok);
			writer.Write(this.PrintLabel);

			// The boolean before the data says whether a WaterMeterData block follows. True is
			// written only the first time a given instance is met in savedWMDatas. Later meters
			// sharing it write false and its index in savedWMDatas; a null savedWMDatas or a null
			// WaterMeterData write false and -1.
			if (null != this.WaterMeterData)
			{
				if (null != savedWMDatas)
				{
					if (!savedWMDatas.Contains(this.WaterMeterData))
					{
						writer.Write(true);
						this.WaterMeterData.WriteBinary(writer);
						// Registering after the write makes every later meter that shares this
						// instance write false instead of a second copy.
						savedWMDatas.Add(this.WaterMeterData);
					}
					else
					{
						writer.Write(false);
						writer.Write(savedWMDatas.IndexOf(this.WaterMeterData));
					}
				}
				else
				{
					writer.Write(false);
					writer.Write(-1);
				}
			}
			else
			{
				writer.Write(false);
				writer.Write(-1);
			}

			// The count comes first, then that many MeterTestRslt records. A null list is written
			// as count 0.
			int count = (null != this.MeterTestRslts) ? this.MeterTestRslts.Count : 0;
			writer.Write(count);
			for (int i = 0; i < count; i++)
			{
				this.MeterTestRslts[i].WriteBinary(writer);
			}
		}

		/// <summary>
		/// Reads this instance's primitive members and references to the supplied reader.
		/// This is copied from ResultOutputFile.ReadBinary() where it was a historical part of the OutputData object
		/// </summary>
		/// <param name="reader">Reader instance</param>
		/// <param name="wmDatasRetrievedSoFar">can be null, if specified can contain a list related objects retrieved soar. We do this for performance optimization: Processing a many-to-one relation will call the SQLite db several times if this is desired. E.g. WaterMeterDatas are duplicated for each record, but we only have at most a handful of different meters. :-) In such a case it would be stupid to ask SQLite over and over again for the same uninterresting readonly informations.</param>
		/// <param name="testRslts">Optional list of testRslts retrieved so far. Can be null. List is meant to be from the same  origin and ordered by pk.</param>
		public virtual void ReadBinary(BinaryReader reader, IList<SharedDatabase.Entities.WaterMeterData> wmDatasRetrievedSoFar, IList<TestRslt> testRslts)
		{
			// Read order and types must match WriteBinary field for field: Int32 id,
			// length-prefixed strings, Int32s, doubles, Int64 flags, booleans. Any field added,
			// removed or reordered on one side shifts every later read and corrupts the rest of
			// the record.
			this.Id = reader.ReadInt32();

			this.SerialNr = reader.ReadString();
			this.SerialNrAux = reader.ReadString();
			this.RadioAddress = reader.ReadString();
			this.PurchaseOrder = reader.ReadString();

			this.YearOfProduction = reader.ReadInt32();
			this.WMPosition = reader.ReadInt32();

			this.EndState = reader.ReadString();
			this.EndStateAux = reader.ReadString();

			this.QRise = reader.ReadDouble();
			this.QFall = reader.ReadDouble();

			this.ErrorFlags = reader.ReadInt64();
			this.InfoFlags = reader.ReadInt64();

			this.Passed = reader.ReadBoolean();
			this.ResultCode = reader.ReadInt32();
			this.ArchivePath = reader.ReadString();
			this.Remark = reader.ReadString();

			this.AssignedSerialNr = reader.ReadInt32();
			this.Prefix = reader.ReadString();
			this.Suffix = reader.ReadString();
			this.CompleteSerialNr = reader.ReadString();
			this.OriRadioAddress = reader.ReadString();

			this.WMTypeRevision = reader.ReadInt32();
			this.Pruefindex = reader.ReadInt32();
			this.HydrPruefung = reader.ReadInt32();
			int count = reader.ReadInt32();

			// RawTestInfos is always replaced by a new list, even when the count is 0, so after
			// loading it is never null.
			IList<SharedDatabase.Output.AlrenoTestInfo> rawInfos = new List<AlrenoTestInfo>();
			for (int i = 0; i < count; i++)
			{
				SharedDatabase.Output.AlrenoTestInfo rawInfo = new AlrenoTestInfo();
				rawInfo.ReadBinary(reader);
				rawInfos.Add(rawInfo);
			}

			this.RawTestInfos = rawInfos;

			int completeInfoCount = reader.ReadInt32();
			SharedDatabase.Output.AlrenoTestInfo[] completeInfos = new AlrenoTestInfo[completeInfoCount];
			for (int i = 0; i < completeInfoCount; i++)
			{
				SharedDatabase.Output.AlrenoTestInfo completeInfo = new AlrenoTestInfo();
				completeInfo.ReadBinary(reader);
				completeInfos[i] = completeInfo;
			}

			this.CompleteTestInfos = completeInfos;

			this.Workflow = reader.ReadString();
			this.LastRecordIsNok = reader.ReadBoolean();
			this.PrintLabel = reader.ReadBoolean();
			// True means a full WaterMeterData block follows in the stream and must be consumed
			// here, before the test results, to stay aligned.
			if (reader.ReadBoolean())
			{
				this.WaterMeterData = new WaterMeterData();
				this.WaterMeterData.ReadBinary(reader);
				if (null != wmDatasRetrievedSoFar)
				{
					// Adding every loaded WaterMeterData lets later records that were written with
					// false reuse an instance instead of ending up with none.
					wmDatasRetrievedSoFar.Add(this.WaterMeterData);
				}
			}
			else
			{
				// Reference not in file: the index of the one it shares among those loaded so far.
				int index = reader.ReadInt32();
				this.WaterMeterData = null;
				if (null != wmDatasRetrievedSoFar && index >= 0)
				{
					//Hack: An #Nh PK needs to be filled in anyway.
					//Fill it in but return always the same baster instance.
					//The problem is that each loaded wmdata has a unique pk and nh gets confused ("object reference refers to an unsaved..") if the wmdata's id's are preserved and a database is loaded and saved again on hard disk.
					this.WaterMeterData = wmDatasRetrievedSoFar[index];
				}
			}

			count = reader.ReadInt32();
			// The existing test list is thrown away, not merged. Each result is linked back to
			// this meter before it reads its own data.
			this.MeterTestRslts = new List<MeterTestRslt>();
			for (int i = 0; i < count; i++)
			{
				var mtr = new MeterTestRslt();
				mtr.WaterMeter = this;
				// testRslts is passed through to MeterTestRslt.ReadBinary. Per the parameter doc
				// it should come from the same origin and be ordered by primary key.
				mtr.ReadBinary(reader, testRslts);

				this.MeterTestRslts.Add(mtr);
			}
		}

		private static readonly System.Drawing.Color NotCompletedColor = System.Drawing.Color.White;

		private static readonly System.Drawing.Color OkColor = System.Drawing.Color.LightGreen;
		private static readonly System.Drawing.Color NokColor = System.Drawing.Color.LightPink;
		private static readonly System.Drawing.Color RejectColor = System.Drawing.Color.Magenta;
		private static readonly System.Drawing.Color ProductionErrorColor = Color.RoyalBlue;
		private static readonly System.Drawing.Color WrongDirectionColor = Color.Gold;
		private static readonly System.Drawing.Color WrongQ2FactorsColor = Color.Red;
	}
}
