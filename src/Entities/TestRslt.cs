/*
 * Holds the stored outcome of one repetition of one test in a batch: raw and corrected
 * measurements, five-value statistics per measured channel, flags, and links to the batch, the
 * test definition and the component set. Derived answers, such as the flow range, error limits,
 * targets and method kind, are computed on demand from the linked TestData and the MethodClass
 * text rather than stored. WriteBinary and ReadBinary move a record through a binary stream field
 * by field in one fixed order. Both share a list of TestData, so each definition is written in
 * full once and later referenced by name. CopyContentFrom moves measured content between records
 * without touching identity or links.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common;

namespace SharedDatabase.Entities
{
    /// <summary>
    /// A record is built with the four-argument constructor or filled by ReadBinary. Most helper
    /// methods read through TestData, so they expect it to be set.
    /// </summary>
    public class TestRslt
    {
        /// <summary>
        /// Set only inside this class or subclasses. ReadBinary sets it from the stream, and
        /// CopyContentFrom leaves it alone, so a copy keeps its own identity.
        /// </summary>
        public virtual int Id { get; protected set; }

        /// <summary>
        /// Read by ToString for the batch number and procedure name. WriteBinary does not write it
        /// and CopyContentFrom does not copy it.
        /// </summary>
        public virtual Batch Batch { get; set; }

        /// <summary>
        /// Supplies the name, repeat count, flow range, limits and targets. Most helpers
        /// dereference it with no null check; only Qfrom and Qto return 0 when it is missing.
        /// </summary>
        public virtual TestData TestData { get; set; }

        /// <summary>
        /// May be null. The four name accessors then return an empty string, and WriteBinary writes
        /// a false flag in place of its content.
        /// </summary>
        public virtual Components Components { get; set; }

        /// <summary>
        /// Packs up to four one-digit part numbers into its decimal digits, as read by
        /// IsPartCompatible. A value of 0 is compatible with any part.
        /// </summary>
        public virtual int Part { get; set; }

        /// <summary>
        /// Index of this run among TestData.Repeats runs; it goes into Name and Key.
        /// </summary>
        public virtual int RepetitionNr { get; set; }

        /// <summary>
        /// Matched by substring in the Is... checks and in MethodElde. A null value makes most of
        /// those checks return true, while the empty default makes the pure substring checks return
        /// false.
        /// </summary>
        public virtual string MethodClass { get; set; }

        public virtual bool TestDone { get; set; }

        public virtual string Remark { get; set; }

        public virtual System.DateTime StartTime { get; set; }

        public virtual System.DateTime EndTime { get; set; }

        public virtual int FlowSetTime { get; set; }

        public virtual int TimeBtwnMassMsrmnts { get; set; }

        /// <summary>
        /// Together with VolumeCTV, feeds the computed limits in ErrLimLo and ErrLimHi. A zero here
        /// makes those formulas use a divisor of 1.
        /// </summary>
        public virtual double TestTime { get; set; }

        public virtual double TestTimeCorrection { get; set; }

        public virtual double PulsesMaster { get; set; }

        public virtual double TotalPulsesMstr { get; set; }

        public virtual double ConstMasterRaw { get; set; }

        public virtual double ConstMasterCorr { get; set; }

        public virtual double ConstMaster { get; set; }

        /// <summary>
        /// Raw and corrected values are stored side by side; nothing in this class derives one from
        /// the other.
        /// </summary>
        public virtual double MassStartRaw { get; set; }

        public virtual double MassStart { get; set; }

        public virtual double MassEndRaw { get; set; }

        public virtual double MassEnd { get; set; }

        public virtual double DensityIn { get; set; }

        public virtual double DensityLine { get; set; }

        public virtual double DensityDiv { get; set; }

        public virtual double MassOfEvapWater { get; set; }

        /// <summary>
        /// Serves as the base for Qfrom and Qto when the range is given in percent and TestData.Qtg
        /// is negative.
        /// </summary>
        public virtual double Qdetected { get; set; }

        public virtual double Flow { get; set; }

        /// <summary>
        /// Numerator of the 3.6 * VolumeCTV / TestTime divisor in the computed error limits.
        /// </summary>
        public virtual double VolumeCTV { get; set; }

        public virtual double VolumeMaster { get; set; }

        public virtual double ErrorMaster { get; set; }

        /// <summary>
        /// The start and end diverter values each come with three extra floats suffixed 10, 50 and
        /// 90. The stream stores the end set in 90, 50, 10 order.
        /// </summary>
        public virtual float DiverterStart { get; set; }

        public virtual float DivStart10 { get; set; }

        public virtual float DivStart50 { get; set; }

        public virtual float DivStart90 { get; set; }

        public virtual float DiverterEnd { get; set; }

        public virtual float DivEnd90 { get; set; }

        public virtual float DivEnd50 { get; set; }

        public virtual float DivEnd10 { get; set; }

        /// <summary>
        /// Both flag sets are 64-bit. ErrorFlagsStr and InfoFlagsStr render them through the same
        /// Utils.ErrorFlagsStr formatter.
        /// </summary>
        public virtual long ErrorFlags { get; set; }

        public virtual long InfoFlags { get; set; }

        public virtual double RefEnergy { get; set; }

        /// <summary>
        /// From here, each measured channel is a block of five floats in Mean, Start, End, Min, Max
        /// order. The serializer, the copier and ToString(int) walk the blocks in this same order.
        /// </summary>
        public virtual float AmbTempMean { get; set; }

        public virtual float AmbTempStart { get; set; }

        public virtual float AmbTempEnd { get; set; }

        public virtual float AmbTempMin { get; set; }

        public virtual float AmbTempMax { get; set; }

        public virtual float AmbPressMean { get; set; }

        public virtual float AmbPressStart { get; set; }

        public virtual float AmbPressEnd { get; set; }

        public virtual float AmbPressMin { get; set; }

        public virtual float AmbPressMax { get; set; }

        public virtual float AmbHumiMean { get; set; }

        public virtual float AmbHumiStart { get; set; }

        public virtual float AmbHumiEnd { get; set; }

        public virtual float AmbHumiMin { get; set; }

        public virtual float AmbHumiMax { get; set; }

        public virtual float PressUpMean { get; set; }

        public virtual float PressUpStart { get; set; }

        public virtual float PressUpEnd { get; set; }

        public virtual float PressUpMin { get; set; }

        public virtual float PressUpMax { get; set; }

        public virtual float PressDownMean { get; set; }

        public virtual float PressDownStart { get; set; }

        public virtual float PressDownEnd { get; set; }

        public virtual float PressDownMin { get; set; }

        public virtual float PressDownMax { get; set; }

        public virtual float PressDeltaMean { get; set; }

        public virtual float PressDeltaStart { get; set; }

        public virtual float PressDeltaEnd { get; set; }

        public virtual float PressDeltaMin { get; set; }

        public virtual float PressDeltaMax { get; set; }

        public virtual float TempUpMean { get; set; }

        public virtual float TempUpStart { get; set; }

        public virtual float TempUpEnd { get; set; }

        public virtual float TempUpMin { get; set; }

        public virtual float TempUpMax { get; set; }

        public virtual float TempDownMean { get; set; }

        public virtual float TempDownStart { get; set; }

        public virtual float TempDownEnd { get; set; }

        public virtual float TempDownMin { get; set; }

        public virtual float TempDownMax { get; set; }

        public virtual float TempDivMean { get; set; }

        public virtual float TempDivStart { get; set; }

        public virtual float TempDivEnd { get; set; }

        public virtual float TempDivMin { get; set; }

        public virtual float TempDivMax { get; set; }

        public virtual float FlowMean { get; set; }

        public virtual float FlowStart { get; set; }

        public virtual float FlowEnd { get; set; }

        public virtual float FlowMin { get; set; }

        public virtual float FlowMax { get; set; }

        public virtual float ConductMean { get; set; }

        public virtual float ConductStart { get; set; }

        public virtual float ConductEnd { get; set; }

        public virtual float ConductMin { get; set; }

        public virtual float ConductMax { get; set; }

        /// <summary>
        /// An overall value followed by four component values. All five are serialized and copied,
        /// but ToString(int) does not show them.
        /// </summary>
        public virtual float Uncertnt { get; set; }

        public virtual float UncertntScale { get; set; }

        public virtual float UncertntDensity { get; set; }

        public virtual float UncertntTemp { get; set; }

        public virtual float UncertntPressure { get; set; }

        /// <summary>
        /// Ten free float slots, followed below by five int counters. They close the stream layout,
        /// so they are the tail of every serialized record.
        /// </summary>
        public virtual float Custom1 { get; set; }

        public virtual float Custom2 { get; set; }

        public virtual float Custom3 { get; set; }

        public virtual float Custom4 { get; set; }

        public virtual float Custom5 { get; set; }

        public virtual float Custom6 { get; set; }

        public virtual float Custom7 { get; set; }

        public virtual float Custom8 { get; set; }

        public virtual float Custom9 { get; set; }

        public virtual float Custom10 { get; set; }

        public virtual int Counter1 { get; set; }

        public virtual int Counter2 { get; set; }

        public virtual int Counter3 { get; set; }

        public virtual int Counter4 { get; set; }

        public virtual int Counter5 { get; set; }

        /// <summary>
        /// Built by Common.Utils.GetTestName from the definition's name, its repeat count and this
        /// run's number; it throws if TestData is null.
        /// </summary>
        public virtual string Name()
        {
            return Common.Utils.GetTestName(TestData.Name, TestData.Repeats, RepetitionNr);
        }

        /// <summary>
        /// Joins name, part, repeat count and repetition with '~'. For example, name T1, part 2, 3
        /// repeats and run 1 give "T1~2~3~1".
        /// </summary>
        public virtual string Key()
        {
            return string.Format("{0}~{1}~{2}~{3}", TestData.Name, Part, TestData.Repeats, RepetitionNr);
        }

        /// <summary>
        /// Repeat count from the definition; the same number also goes into Name and Key.
        /// </summary>
        public virtual int Repeats()
        {
            return TestData.Repeats;
        }

        /// <summary>
        /// When TestData.IsFromToInPct is set, the result is a percentage of a base flow:
        /// TestData.Qtg when it is zero or more, otherwise the measured Qdetected. Example: Qfrom
        /// 50 with Qtg 2.5 gives 1.25; with Qtg -1 and Qdetected 3.0 it gives 1.5. Otherwise the
        /// stored value is returned.
        /// </summary>
        public virtual double Qfrom()
        {
            if (TestData == null)
                return 0;

            return TestData.IsFromToInPct ?
                (TestData.Qtg >= 0 ? TestData.Qfrom * TestData.Qtg / 100 : TestData.Qfrom * Qdetected / 100) :
                TestData.Qfrom;
        }

        /// <summary>
        /// Applies the same rule as Qfrom to TestData.Qto, so both ends of the range share one
        /// base. For example, Qto 110 with Qtg 2.5 gives 2.75.
        /// </summary>
        public virtual double Qto()
        {
            if (TestData == null)
                return 0;

            return TestData.IsFromToInPct ?
                (TestData.Qtg >= 0 ? TestData.Qto * TestData.Qtg / 100 : TestData.Qto * Qdetected / 100) :
                TestData.Qto;
        }

        /// <summary>
        /// TargetVolume, TargetTime, Method and the plain limit accessors pass TestData values
        /// through unchanged and need TestData to be set.
        /// </summary>
        public virtual double TargetVolume()
        {
            return TestData.TargetVolume;
        }

        public virtual double TargetTime()
        {
            return TestData.TargetTime;
        }

        public virtual string Method()
        {
            return TestData.Method;
        }

        /// <summary>
        /// Each component accessor maps both a missing Components object and a missing name to an
        /// empty string, so callers get no null.
        /// </summary>
        public virtual string RefFlowmeter()
        {
            return Components != null && Components.Flowmeter != null ? Components.Flowmeter : string.Empty;
        }

        public virtual string Scale()
        {
            return Components != null && Components.Scale != null ? Components.Scale : string.Empty;
        }

        public virtual string Diverter()
        {
            return Components != null && Components.Diverter != null ? Components.Diverter : string.Empty;
        }

        public virtual string RegValve()
        {
            return Components != null && Components.RegValve != null ? Components.RegValve : string.Empty;
        }

        /// <summary>
        /// True when MethodClass contains any of five method family names, and also true when
        /// MethodClass is null. An empty MethodClass gives false.
        /// </summary>
        public virtual bool IsRelErrTest()
        {
            return MethodClass != null ?
                (MethodClass.Contains("StandingStart") ||
                    MethodClass.Contains("FlyingStart") ||
                    MethodClass.Contains("CombinedWithDetection") ||
                    MethodClass.Contains("DiverterTest") ||
                    MethodClass.Contains("ManualEntry")
                ) :
                true;
        }

        /// <summary>
        /// Checks MethodClass first, then falls back to a lower-case search for "pmax" in
        /// TestData.Method. That last step runs only when both substrings miss, and it needs
        /// TestData and its Method to be non-null.
        /// </summary>
        public virtual bool IsPMaxTest()
        {
            return MethodClass != null ?
                (MethodClass.Contains("PMaxTest") ||
                    MethodClass.Contains("LeakTest") ||
                    TestData.Method.ToLower().Contains("pmax")
                ) :
                true;
        }

        /// <summary>
        /// Any MethodClass containing "StandingStart" counts, including the mass and tank
        /// collection variants, because no trailing dot is required here.
        /// </summary>
        public virtual bool IsStartStop()
        {
            return MethodClass != null ? MethodClass.Contains("StandingStart") : true;
        }

        /// <summary>
        /// A flying-start class counts only if it also contains "MassColl", so
        /// "FlyingStartMassCollection" matches while plain "FlyingStart" does not. Any
        /// "DiverterTest" class matches as well.
        /// </summary>
        public virtual bool IsDiverter()
        {
            return MethodClass != null ?
                ((MethodClass.Contains("FlyingStart") && MethodClass.Contains("MassColl")) ||
                    MethodClass.Contains("DiverterTest")
                ) :
                true;
        }

        /// <summary>
        /// The trailing dot in each pattern limits the match to the plain StandingStart and
        /// FlyingStart namespaces. "TestMethods.StandingStartMassCollection." fails because "M"
        /// follows "StandingStart". Unlike the other checks, a null MethodClass gives false.
        /// </summary>
        public virtual bool IsVolumeMethod()
        {
            return MethodClass != null ?
                (MethodClass.Contains("TestMethods.StandingStart.") ||
                    MethodClass.Contains("TestMethods.FlyingStart.")
                ) :
                false;
        }

        /// <summary>
        /// Maps a MethodClass namespace to a two-letter code. Every pattern ends with a dot, so
        /// each matches only its own namespace segment and the order of checks does not change the
        /// result. For example, "...FlyingStartMassCollectionProlonged." is caught only by its own
        /// pattern. Unmatched or null text gives an empty string.
        /// </summary>
        public virtual string MethodElde()
        {
            if (MethodClass == null)
                return string.Empty;
            else if (MethodClass.Contains("TestMethods.FlyingStartMassCollection."))
                return "MS";
            else if (MethodClass.Contains("TestMethods.FlyingStartMassCollectionProlonged."))
                return "MS";
            else if (MethodClass.Contains("TestMethods.FlyingStartMassCollectionComparative."))
                return "MS";
            else if (MethodClass.Contains("TestMethods.FlyingStart."))
                return "VS";
            else if (MethodClass.Contains("TestMethods.StandingStartMassCollection."))
                return "MP";
            else if (MethodClass.Contains("TestMethods.StandingStartTankCollection."))
                return "VP";
            else if (MethodClass.Contains("TestMethods.StandingStart."))
                return "VP";
            else
                return string.Empty;
        }

        public virtual double ErrLimLo()
        {
            // A stored pair with ErrLimLo above ErrLimHi is not a limit pair but a formula
            // selector. ErrLimLo, rounded, picks the formula, and the absolute value of ErrLimHi
            // is the coefficient m.
            if (TestData.ErrLimLo > TestData.ErrLimHi)
            {
                // Rounding means 2.4 selects type 2 and 2.6 selects type 3. Any value other than 2
                // or 3 uses the default formula.
                var type = (int)Math.Round(TestData.ErrLimLo);
                var m = Math.Abs(TestData.ErrLimHi);
                // Divisor for m. It is kept at 0.00001 or more, so a zero or negative volume
                // cannot divide by zero or flip the sign, and a zero TestTime uses 1. Example:
                // VolumeCTV 100 and TestTime 360 give 3.6 * 100 / 360 = 1.0.
                var virtualDiameterAbs = TestTime == 0 ? 1 : Math.Max(3.6 * VolumeCTV / TestTime, 0.00001);
                switch (type)
                {
                    case 2:
                        // Type 2 with m 10 and divisor 1.0 gives 2 + 0.02 * 10 = 2.2. That is
                        // under the cap of 5.0, so the lower limit is -2.2.
                        return -Math.Min(5.0, 2 + 0.02 * m / virtualDiameterAbs);
                    case 3:
                        return -Math.Min(5.0, 3 + 0.05 * m / virtualDiameterAbs);
                    default:
                        // The default type caps at 3.5. With m 300 and divisor 1.0 the formula
                        // gives 4.0, so -3.5 is returned.
                        return -Math.Min(3.5, 1 + 0.01 * m / virtualDiameterAbs);
                }
            }
            else
            {
                // Normal case: the stored lower limit is used as is.
                return TestData.ErrLimLo;
            }
        }

        /// <summary>
        /// Mirror of ErrLimLo, with the same selector, coefficient and divisor but returning the
        /// positive value. Computed limits are therefore symmetric about zero.
        /// </summary>
        public virtual double ErrLimHi()
        {
            if (TestData.ErrLimLo > TestData.ErrLimHi)
            {
                var type = (int)Math.Round(TestData.ErrLimLo);
                var m = Math.Abs(TestData.ErrLimHi);
                var virtualDiameterAbs = TestTime == 0 ? 1 : Math.Max(3.6 * VolumeCTV / TestTime, 0.00001);
                switch (type)
                {
                    case 2:
                        return Math.Min(5.0, 2 + 0.02 * m / virtualDiameterAbs);
                    case 3:
                        // Type 3 with m 10 and divisor 0.5 gives 3 + 0.05 * 10 / 0.5 = 4.0, which
                        // is below the cap of 5.0.
                        return Math.Min(5.0, 3 + 0.05 * m / virtualDiameterAbs);
                    default:
                        return Math.Min(3.5, 1 + 0.01 * m / virtualDiameterAbs);
                }
            }
            else
            {
                return TestData.ErrLimHi;
            }
        }

        public virtual double ErrLimMargin()
        {
            return TestData.ErrLimMargin;
        }

        public virtual float TempLimLo()
        {
            return TestData.TempLimLo;
        }

        public virtual float TempLimHi()
        {
            return TestData.TempLimHi;
        }

        public virtual bool Evaluate()
        {
            return TestData.Evaluate;
        }

        /// <summary>
        /// Converts the definition's stored Publish value to Common.Publish with an explicit cast.
        /// </summary>
        public virtual Common.Publish Publish()
        {
            return (Common.Publish)TestData.Publish;
        }

        /// <summary>
        /// Starts MethodClass and Remark as empty strings, so substring checks and serialization
        /// see text rather than null.
        /// </summary>
        public TestRslt()
        {
            MethodClass = string.Empty;
            Remark = string.Empty;
        }

        /// <summary>
        /// Links the record to its batch and definition. Measurement fields keep their default
        /// zeros until they are filled or read.
        /// </summary>
        public TestRslt(Batch batch, TestData testData, int part, int repetitionNr) : this()
        {
            Batch = batch;
            TestData = testData;
            Part = part;
            RepetitionNr = repetitionNr;
        }

        /// <summary>
        /// Copies every measured and descriptive value, including Part and RepetitionNr, but not
        /// Id, Batch or TestData, so the target keeps its identity and links. Components is shared
        /// by reference, not duplicated. A null source leaves the target unchanged. A new property
        /// must be added here as well as in WriteBinary and ReadBinary.
        /// </summary>
        public virtual void CopyContentFrom(TestRslt src)
        {
            if (src == null)
                return;

            Components = src.Components;
            Part = src.Part;
            RepetitionNr = src.RepetitionNr;
            MethodClass = src.MethodClass;
            TestDone = src.TestDone;
            Remark = src.Remark;
            StartTime = src.StartTime;
            EndTime = src.EndTime;
            FlowSetTime = src.FlowSetTime;
            TimeBtwnMassMsrmnts = src.TimeBtwnMassMsrmnts;
            TestTime = src.TestTime;
            TestTimeCorrection = src.TestTimeCorrection;
            PulsesMaster = src.PulsesMaster;
            TotalPulsesMstr = src.TotalPulsesMstr;
            ConstMasterRaw = src.ConstMasterRaw;
            ConstMasterCorr = src.ConstMasterCorr;
            ConstMaster = src.ConstMaster;
            MassStartRaw = src.MassStartRaw;
            MassStart = src.MassStart;
            MassEndRaw = src.MassEndRaw;
            MassEnd = src.MassEnd;
            DensityIn = src.DensityIn;
            DensityLine = src.DensityLine;
            DensityDiv = src.DensityDiv;
            MassOfEvapWater = src.MassOfEvapWater;
            Qdetected = src.Qdetected;
            Flow = src.Flow;
            VolumeCTV = src.VolumeCTV;
            VolumeMaster = src.VolumeMaster;
            ErrorMaster = src.ErrorMaster;
            DiverterStart = src.DiverterStart;
            DivStart10 = src.DivStart10;
            DivStart50 = src.DivStart50;
            DivStart90 = src.DivStart90;
            DiverterEnd = src.DiverterEnd;
            DivEnd10 = src.DivEnd10;
            DivEnd50 = src.DivEnd50;
            DivEnd90 = src.DivEnd90;
            ErrorFlags = src.ErrorFlags;
            InfoFlags = src.InfoFlags;
            RefEnergy = src.RefEnergy;
            AmbTempMean = src.AmbTempMean;
            AmbTempStart = src.AmbTempStart;
            AmbTempEnd = src.AmbTempEnd;
            AmbTempMin = src.AmbTempMin;
            AmbTempMax = src.AmbTempMax;
            AmbPressMean = src.AmbPressMean;
            AmbPressStart = src.AmbPressStart;
            AmbPressEnd = src.AmbPressEnd;
            AmbPressMin = src.AmbPressMin;
            AmbPressMax = src.AmbPressMax;
            AmbHumiMean = src.AmbHumiMean;
            AmbHumiStart = src.AmbHumiStart;
            AmbHumiEnd = src.AmbHumiEnd;
            AmbHumiMin = src.AmbHumiMin;
            AmbHumiMax = src.AmbHumiMax;
            PressUpMean = src.PressUpMean;
            PressUpStart = src.PressUpStart;
            PressUpEnd = src.PressUpEnd;
            PressUpMin = src.PressUpMin;
            PressUpMax = src.PressUpMax;
            PressDownMean = src.PressDownMean;
            PressDownStart = src.PressDownStart;
            PressDownEnd = src.PressDownEnd;
            PressDownMin = src.PressDownMin;
            PressDownMax = src.PressDownMax;
            PressDeltaMean = src.PressDeltaMean;
            PressDeltaStart = src.PressDeltaStart;
            PressDeltaEnd = src.PressDeltaEnd;
            PressDeltaMin = src.PressDeltaMin;
            PressDeltaMax = src.PressDeltaMax;
            TempUpMean = src.TempUpMean;
            TempUpStart = src.TempUpStart;
            TempUpEnd = src.TempUpEnd;
            TempUpMin = src.TempUpMin;
            TempUpMax = src.TempUpMax;
            TempDownMean = src.TempDownMean;
            TempDownStart = src.TempDownStart;
            TempDownEnd = src.TempDownEnd;
            TempDownMin = src.TempDownMin;
            TempDownMax = src.TempDownMax;
            TempDivMean = src.TempDivMean;
            TempDivStart = src.TempDivStart;
            TempDivEnd = src.TempDivEnd;
            TempDivMin = src.TempDivMin;
            TempDivMax = src.TempDivMax;
            FlowMean = src.FlowMean;
            FlowStart = src.FlowStart;
            FlowEnd = src.FlowEnd;
            FlowMin = src.FlowMin;
            FlowMax = src.FlowMax;
            ConductMean = src.ConductMean;
            ConductStart = src.ConductStart;
            ConductEnd = src.ConductEnd;
            ConductMin = src.ConductMin;
            ConductMax = src.ConductMax;
            Uncertnt = src.Uncertnt;
            UncertntScale = src.UncertntScale;
            UncertntDensity = src.UncertntDensity;
            UncertntTemp = src.UncertntTemp;
            UncertntPressure = src.UncertntPressure;
            Custom1 = src.Custom1;
            Custom2 = src.Custom2;
            Custom3 = src.Custom3;
            Custom4 = src.Custom4;
            Custom5 = src.Custom5;
            Custom6 = src.Custom6;
            Custom7 = src.Custom7;
            Custom8 = src.Custom8;
            Custom9 = src.Custom9;
            Custom10 = src.Custom10;
            Counter1 = src.Counter1;
            Counter2 = src.Counter2;
            Counter3 = src.Counter3;
            Counter4 = src.Counter4;
            Counter5 = src.Counter5;
        }

        /// <summary>
        /// Returns the fixed text "brak" when the formatter yields null or empty text. InfoFlagsStr
        /// returns the formatter output as is.
        /// </summary>
        public virtual string ErrorFlagsStr()
        {
            var r = Utils.ErrorFlagsStr(ErrorFlags);
            return string.IsNullOrEmpty(r) ? "brak" : r;
        }

        public virtual string InfoFlagsStr()
        {
            return Utils.ErrorFlagsStr(InfoFlags);
        }

        /// <summary>
        /// Part holds up to four digits, each one a part number. The check passes when the ones,
        /// tens, hundreds or thousands digit equals the given number; for example, Part 213 and
        /// number 1 match on the tens digit. A zero on either side means no restriction.
        /// </summary>
        public virtual bool IsPartCompatible(int waterMeterPartNr)
        {
            if (Part == 0 || waterMeterPartNr == 0)
                return true;

            if ((Part % 10) == waterMeterPartNr)
                return true;

            if ((Part / 10) % 10 == waterMeterPartNr)
                return true;

            if ((Part / 100) % 10 == waterMeterPartNr)
                return true;

            // Digits above the thousands place are not examined, so Part 50000 with number 5
            // returns false.
            if ((Part / 1000) % 10 == waterMeterPartNr)
                return true;

            return false;
        }

        /// <summary>
        /// Needs Batch and TestData to be set. The date and time parts follow the current culture's
        /// short formats.
        /// </summary>
        public override string ToString()
        {
            return string.Format("batch={0}, procedure={1}, test={2}, part={3} start={4} {5}",
                Batch.BatchNr, Batch.ProcedureName, Name(), Part, StartTime.ToShortDateString(), StartTime.ToShortTimeString());
        }

        /// <summary>
        /// Dumps most stored values on one line. DiverterStart and DiverterEnd come last in the
        /// argument list, hence placeholders 85 and 86 in the middle of the text. The labels
        /// DensityOut, FlowMass and FlowVolume print DensityLine, Qdetected and Flow.
        /// </summary>
        public virtual string ToString(int i)
        {
            return string.Format("TestRslt: Part={0} RepetitionNr={1} TestDone={2} Remark={3} StartTime={4} EndTime={5}" +
                " FlowSetTime={6} TestTime={7} PulsesMaster={8} ConstMaster={9} MassStartRaw={10}" +
                " MassStart={11} MassEndRaw={12} MassEnd={13} DensityIn={14} DensityOut={15}" +
                " DensityDiv={16} MassOfEvapWaater={17} FlowMass={18} FlowVolume={19} VolumeCTV={20}" +
                " VolumeMaster={21} ErrorMaster={22} DiverterStart={85} DiverterEnd={86} ErrorFlags={23} InfoFlags={24}" +
                " AmbTempMean={25} AmbTempStart={26} AmbTempEnd={27} AmbTempMin={28} AmbTempMax={29}" +
                " AmbPressMean={30} AmbPressStart={31} AmbPressEnd={32} AmbPressMin={33}  AmbPressMax={34}" +
                " AmbHumiMean={35} AmbHumiStart={36} AmbHumiEnd={37} AmbHumiMin={38} AmbHumiMax={39}" +
                " PressUpMean={40} PressUpStart={41} PressUpEnd={42} PressUpMin={43} PressUpMax={44}" +
                " PressDownMean={45} PressDownStart={46} PressDownEnd={47} PressDownMin={48} PressDownMax={49}" +
                " PressDeltaMean={50} PressDeltaStart={51} PressDeltaEnd={52} PressDeltaMin={53} PressDeltaMax={54}" +
                " TempUpMean={55} TempUpStart={56} TempUpEnd={57} TempUpMin={58} TempUpMax={59}" +
                " TempDownMean={60} TempDownStart={61} TempDownEnd={62} TempDownMin={63} TempDownMax={64}" +
                " TempDivMean={65} TempDivStart={66} TempDivEnd={67} TempDivMin={68} TempDivMax={69}" +
                " FlowMean={70} FlowStart={71} FlowEnd={72} FlowMin={73} FlowMax={74}"
                + " Custom1={75} Custom2={76} Custom3={77} Custom4={78} Custom5={79} Custom6={80}"
                + " Custom7={81} Custom8={82} Custom9={83} Custom10={84}",
                    Part, RepetitionNr, TestDone, Remark, StartTime, EndTime, FlowSetTime, TestTime, PulsesMaster, ConstMaster, MassStartRaw,
                    MassStart, MassEndRaw, MassEnd, DensityIn, DensityLine, DensityDiv, MassOfEvapWater, Qdetected, Flow, VolumeCTV,
                    VolumeMaster, ErrorMaster, ErrorFlags, InfoFlags, AmbTempMean, AmbTempStart, AmbTempEnd, AmbTempMin, AmbTempMax,
                    AmbPressMean, AmbPressStart, AmbPressEnd, AmbPressMin, AmbPressMax, AmbHumiMean, AmbHumiStart, AmbHumiEnd, AmbHumiMin, AmbHumiMax,
                    PressUpMean, PressUpStart, PressUpEnd, PressUpMin, PressUpMax, PressDownMean, PressDownStart, PressDownEnd, PressDownMin,
                    PressDownMax, PressDeltaMean, PressDeltaStart, PressDeltaEnd, PressDeltaMin, PressDeltaMax, TempUpMean, TempUpStart,
                    TempUpEnd, TempUpMin, TempUpMax, TempDownMean, TempDownStart, TempDownEnd, TempDownMin, TempDownMax, TempDivMean,
                    TempDivStart, TempDivEnd, TempDivMin, TempDivMax,
                    FlowMean, FlowStart, FlowEnd, FlowMin, FlowMax, Custom1, Custom2, Custom3, Custom4, Custom5, Custom6, Custom7, Custom8, Custom9, Custom10, DiverterStart, DiverterEnd);
        }

        /// <summary>
        /// Writes the record in a fixed order that ReadBinary reads back field by field, so any
        /// change to types or order must be made in both. savedTestDatas tracks definitions already
        /// written to this stream: the first record using a definition writes it in full after a
        /// true flag, and later ones write a false flag and just the name. With a null list, every
        /// record writes only the name.
        /// </summary>
        public virtual void WriteBinary(BinaryWriter writer, IList<TestData> savedTestDatas)
        {
            writer.Write(Id);

            if (savedTestDatas != null && !savedTestDatas.Contains(TestData))
            {
                writer.Write(true);
                // The definition joins the list only after it is written, so the next record with
                // the same TestData takes the name-only path.
                TestData.WriteBinary(writer);
                savedTestDatas.Add(TestData);
            }
            else
            {
                writer.Write(false);
                // TestData must be non-null here. Names must also be unique within the stream's
                // list for the reader to resolve the right definition.
                writer.Write(TestData.Name);
            }

            // A flag comes before the optional Components content, so the reader knows whether to
            // expect it.
            if (Components != null)
            {
                writer.Write(true);
                Components.WriteBinary(writer);
            }
            else
                writer.Write(false);

            writer.Write(Part);
            writer.Write(RepetitionNr);
            // Null strings are written as empty text, because BinaryWriter.Write(string) rejects
            // null.
            writer.Write(MethodClass != null ? MethodClass : string.Empty);
            writer.Write(TestDone);
            writer.Write(Remark != null ? Remark : string.Empty);
            // Times are stored as text in the round-trip format, which keeps sub-second precision
            // and reads back under any culture.
            writer.Write(StartTime.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
            writer.Write(EndTime.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
            writer.Write(FlowSetTime);
            writer.Write(TimeBtwnMassMsrmnts);
            writer.Write(TestTime);
            writer.Write(TestTimeCorrection);
            writer.Write(PulsesMaster);
            writer.Write(TotalPulsesMstr);
            writer.Write(ConstMasterRaw);
            writer.Write(ConstMasterCorr);
            writer.Write(ConstMaster);
            writer.Write(MassStartRaw);
            writer.Write(MassStart);
            writer.Write(MassEndRaw);
            writer.Write(MassEnd);
            writer.Write(DensityIn);
            writer.Write(DensityLine);
            writer.Write(DensityDiv);
            writer.Write(MassOfEvapWater);
            writer.Write(Qdetected);
            writer.Write(Flow);
            writer.Write(VolumeCTV);
            writer.Write(VolumeMaster);
            writer.Write(ErrorMaster);
            writer.Write(DiverterStart);
            writer.Write(DivStart10);
            writer.Write(DivStart50);
            writer.Write(DivStart90);
            writer.Write(DiverterEnd);
            // The end diverter values go in 90, 50, 10 order, unlike the start set, and ReadBinary
            // reads them in that same order.
            writer.Write(DivEnd90);
            writer.Write(DivEnd50);
            writer.Write(DivEnd10);
            // The flags are 64-bit, so ReadBinary must use ReadInt64 for them.
            writer.Write(ErrorFlags);
            writer.Write(InfoFlags);
            writer.Write(RefEnergy);
            writer.Write(AmbTempMean);
            writer.Write(AmbTempStart);
            writer.Write(AmbTempEnd);
            writer.Write(AmbTempMin);
            writer.Write(AmbTempMax);
            writer.Write(AmbPressMean);
            writer.Write(AmbPressStart);
            writer.Write(AmbPressEnd);
            writer.Write(AmbPressMin);
            writer.Write(AmbPressMax);
            writer.Write(AmbHumiMean);
            writer.Write(AmbHumiStart);
            writer.Write(AmbHumiEnd);
            writer.Write(AmbHumiMin);
            writer.Write(AmbHumiMax);
            writer.Write(PressUpMean);
            writer.Write(PressUpStart);
            writer.Write(PressUpEnd);
            writer.Write(PressUpMin);
            writer.Write(PressUpMax);
            writer.Write(PressDownMean);
            writer.Write(PressDownStart);
            writer.Write(PressDownEnd);
            writer.Write(PressDownMin);
            writer.Write(PressDownMax);
            writer.Write(PressDeltaMean);
            writer.Write(PressDeltaStart);
            writer.Write(PressDeltaEnd);
            writer.Write(PressDeltaMin);
            writer.Write(PressDeltaMax);
            writer.Write(TempUpMean);
            writer.Write(TempUpStart);
            writer.Write(TempUpEnd);
            writer.Write(TempUpMin);
            writer.Write(TempUpMax);
            writer.Write(TempDownMean);
            writer.Write(TempDownStart);
            writer.Write(TempDownEnd);
            writer.Write(TempDownMin);
            writer.Write(TempDownMax);
            writer.Write(TempDivMean);
            writer.Write(TempDivStart);
            writer.Write(TempDivEnd);
            writer.Write(TempDivMin);
            writer.Write(TempDivMax);
            writer.Write(FlowMean);
            writer.Write(FlowStart);
            writer.Write(FlowEnd);
            writer.Write(FlowMin);
            writer.Write(FlowMax);
            writer.Write(Uncertnt);
            writer.Write(UncertntScale);
            writer.Write(UncertntDensity);
            writer.Write(UncertntTemp);
            writer.Write(UncertntPressure);
            writer.Write(Custom1);
            writer.Write(Custom2);
            writer.Write(Custom3);
            writer.Write(Custom4);
            writer.Write(Custom5);
            writer.Write(Custom6);
            writer.Write(Custom7);
            writer.Write(Custom8);
            writer.Write(Custom9);
            writer.Write(Custom10);
            // The counters are the last fields, written as 32-bit ints.
            writer.Write(Counter1);
            writer.Write(Counter2);
            writer.Write(Counter3);
            writer.Write(Counter4);
            writer.Write(Counter5);
        }

        /// <summary>
        /// Reads the layout produced by WriteBinary. testDatas should be the list built while
        /// reading earlier records of the same stream: full definitions are added to it, and
        /// name-only references are resolved against it.
        /// </summary>
        public virtual void ReadBinary(BinaryReader reader, IList<TestData> testDatas)
        {
            Id = reader.ReadInt32();

            // True flag: a full definition follows. It is added to the list so that later name
            // references can find it.
            if (reader.ReadBoolean())
            {
                TestData = new TestData();
                TestData.ReadBinary(reader);
                if (testDatas != null)
                    testDatas.Add(TestData);
            }
            else
            {
                // Name-only reference: the first definition in the list with the same name is
                // used. If none matches, TestData stays null.
                TestData = null;
                var testDataName = reader.ReadString();
                foreach (var td in testDatas)
                {
                    if (td.Name == testDataName)
                    {
                        TestData = td;
                        break;
                    }
                }
            }

            // With a false flag, Components is not assigned, so it keeps whatever value the object
            // already had.
            if (reader.ReadBoolean())
            {
                Components = new Components();
                Components.ReadBinary(reader);
            }

            Part = reader.ReadInt32();
            RepetitionNr = reader.ReadInt32();
            // Strings come back exactly as written, so a MethodClass or Remark that was null
            // before writing reads back as empty.
            MethodClass = reader.ReadString();
            TestDone = reader.ReadBoolean();
            Remark = reader.ReadString();
            // Parsed with the invariant culture and RoundtripKind, so the round-trip text written
            // by WriteBinary restores the same ticks and DateTimeKind.
            StartTime = DateTime.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind);
            EndTime = DateTime.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind);
            FlowSetTime = reader.ReadInt32();
            TimeBtwnMassMsrmnts = reader.ReadInt32();
            TestTime = reader.ReadDouble();
            TestTimeCorrection = reader.ReadDouble();
            PulsesMaster = reader.ReadDouble();
            TotalPulsesMstr = reader.ReadDouble();
            ConstMasterRaw = reader.ReadDouble();
            ConstMasterCorr = reader.ReadDouble();
            ConstMaster = reader.ReadDouble();
            MassStartRaw = reader.ReadDouble();
            MassStart = reader.ReadDouble();
            MassEndRaw = reader.ReadDouble();
            MassEnd = reader.ReadDouble();
            DensityIn = reader.ReadDouble();
            DensityLine = reader.ReadDouble();
            DensityDiv = reader.ReadDouble();
            MassOfEvapWater = reader.ReadDouble();
            Qdetected = reader.ReadDouble();
            Flow = reader.ReadDouble();
            VolumeCTV = reader.ReadDouble();
            VolumeMaster = reader.ReadDouble();
            ErrorMaster = reader.ReadDouble();
            // The diverter values are 32-bit floats; reading them as doubles would shift every
            // later field.
            DiverterStart = reader.ReadSingle();
            DivStart10 = reader.ReadSingle();
            DivStart50 = reader.ReadSingle();
            DivStart90 = reader.ReadSingle();
            DiverterEnd = reader.ReadSingle();
            DivEnd90 = reader.ReadSingle();
            DivEnd50 = reader.ReadSingle();
            DivEnd10 = reader.ReadSingle();
            ErrorFlags = reader.ReadInt64();
            InfoFlags = reader.ReadInt64();
            RefEnergy = reader.ReadDouble();
            AmbTempMean = reader.ReadSingle();
            AmbTempStart = reader.ReadSingle();
            AmbTempEnd = reader.ReadSingle();
            AmbTempMin = reader.ReadSingle();
            AmbTempMax = reader.ReadSingle();
            AmbPressMean = reader.ReadSingle();
            AmbPressStart = reader.ReadSingle();
            AmbPressEnd = reader.ReadSingle();
            AmbPressMin = reader.ReadSingle();
            AmbPressMax = reader.ReadSingle();
            AmbHumiMean = reader.ReadSingle();
            AmbHumiStart = reader.ReadSingle();
            AmbHumiEnd = reader.ReadSingle();
            AmbHumiMin = reader.ReadSingle();
            AmbHumiMax = reader.ReadSingle();
            PressUpMean = reader.ReadSingle();
            PressUpStart = reader.ReadSingle();
            PressUpEnd = reader.ReadSingle();
            PressUpMin = reader.ReadSingle();
            PressUpMax = reader.ReadSingle();
            PressDownMean = reader.ReadSingle();
            PressDownStart = reader.ReadSingle();
            PressDownEnd = reader.ReadSingle();
            PressDownMin = reader.ReadSingle();
            PressDownMax = reader.ReadSingle();
            PressDeltaMean = reader.ReadSingle();
            PressDeltaStart = reader.ReadSingle();
            PressDeltaEnd = reader.ReadSingle();
            PressDeltaMin = reader.ReadSingle();
            PressDeltaMax = reader.ReadSingle();
            TempUpMean = reader.ReadSingle();
            TempUpStart = reader.ReadSingle();
            TempUpEnd = reader.ReadSingle();
            TempUpMin = reader.ReadSingle();
            TempUpMax = reader.ReadSingle();
            TempDownMean = reader.ReadSingle();
            TempDownStart = reader.ReadSingle();
            TempDownEnd = reader.ReadSingle();
            TempDownMin = reader.ReadSingle();
            TempDownMax = reader.ReadSingle();
            TempDivMean = reader.ReadSingle();
            TempDivStart = reader.ReadSingle();
            TempDivEnd = reader.ReadSingle();
            TempDivMin = reader.ReadSingle();
            TempDivMax = reader.ReadSingle();
            FlowMean = reader.ReadSingle();
            FlowStart = reader.ReadSingle();
            FlowEnd = reader.ReadSingle();
            FlowMin = reader.ReadSingle();
            FlowMax = reader.ReadSingle();
            // The uncertainty, custom and counter fields close the record. The next record in the
            // stream starts right after Counter5.
            Uncertnt = reader.ReadSingle();
            UncertntScale = reader.ReadSingle();
            UncertntDensity = reader.ReadSingle();
            UncertntTemp = reader.ReadSingle();
            UncertntPressure = reader.ReadSingle();
            Custom1 = reader.ReadSingle();
            Custom2 = reader.ReadSingle();
            Custom3 = reader.ReadSingle();
            Custom4 = reader.ReadSingle();
            Custom5 = reader.ReadSingle();
            Custom6 = reader.ReadSingle();
            Custom7 = reader.ReadSingle();
            Custom8 = reader.ReadSingle();
            Custom9 = reader.ReadSingle();
            Custom10 = reader.ReadSingle();
            Counter1 = reader.ReadInt32();
            Counter2 = reader.ReadInt32();
            Counter3 = reader.ReadInt32();
            Counter4 = reader.ReadInt32();
            Counter5 = reader.ReadInt32();
        }
    }
}
