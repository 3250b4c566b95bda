/*
 * Holds one water meter's measured values from one test run, such as pulse counts, volumes,
 * timestamps, error and pass state, and links them to the meter and to the shared test result.
 * Most accessor methods only pass through to the linked TestRslt, its TestData, or the WaterMeter
 * and its Batch. Those links must be set before the accessors are called. WriteBinary and
 * ReadBinary use the same fixed field order. ReadBinary finds the test result again by name and
 * part in a list the caller provides.
 */
namespace SharedDatabase.Entities
{
    using System;
    using System.Collections.Generic;
    using Common;
    using Resources;

    /// <summary>
    /// MeterTestResult is the detailed measurement data of a single water meter in a measurement, according to the test's <see cref="TestData"/>.
    /// </summary>
    public class MeterTestRslt
    {
        /// <summary>
        /// The setter is protected, so outside code cannot assign Id. ReadBinary overwrites it from
        /// the stream, while CopyContentFrom leaves it unchanged.
        /// </summary>
        public virtual int Id { get; protected set; }

        /// <summary>
        /// Stores a Common.CompoundMeterId value cast to byte. SerialNr and IsPilotRslt compare it
        /// against those enum values cast the same way.
        /// </summary>
        public virtual byte CompoundMeterId { get; set; }

        /// <summary>
        /// Stored as an int, but the IsPulses, IsCamera, IsDataStream and IsManual checks compare
        /// it against Common.RegReaderType values cast to byte.
        /// </summary>
        public virtual int RegReaderType { get; set; }

        public virtual double PulsesMeter { get; set; }

        public virtual double PulsesMaster { get; set; }

        public virtual double PulsesPerLiter { get; set; }

        public virtual double VolumeStart { get; set; }

        public virtual double VolumeEnd { get; set; }

        public virtual double VolumeMeter { get; set; }

        public virtual double VolumeRef { get; set; }

        public virtual double TimestampStart { get; set; }

        public virtual double TimestampEnd { get; set; }

        public virtual double TestTime { get; set; }

        public virtual double Error { get; set; }

        public virtual long ErrorIndicators { get; set; }

        public virtual long InfoIndicators { get; set; }

        public virtual double KorrErrQ { get; set; }

        public virtual bool TestDone { get; set; }

        public virtual bool Passed { get; set; }

        public virtual double LastError { get; set; }

        // Associations

        public virtual WaterMeter WaterMeter { get; set; }

        /// <summary>
        /// Name through Components, and every TestData-based accessor below, dereference this link
        /// with no null check, so they throw NullReferenceException while it is null. Only ToString
        /// and WriteBinary test it for null.
        /// </summary>
        public virtual TestRslt TestRslt { get; set; }

        // Interface

        public virtual string Name()
        {
            return TestRslt.Name();
        }

        public virtual DateTime StartTime()
        {
            return TestRslt.StartTime;
        }

        public virtual DateTime EndTime()
        {
            return TestRslt.EndTime;
        }

        public virtual double FlowSetTime()
        {
            return TestRslt.FlowSetTime;
        }

        public virtual double Flow()
        {
            return TestRslt.Flow;
        }

        public virtual double ErrorMaster()
        {
            return TestRslt.ErrorMaster;
        }

        public virtual double DensityLine()
        {
            return TestRslt.DensityLine;
        }
        
        public virtual Components Components()
        {
            return TestRslt.Components;
        }

        public virtual TestData TestData()
        {
            return TestRslt.TestData;
        }

        /// <summary>
        /// Goes through TestData(), so both TestRslt and its TestData must be non-null.
        /// </summary>
        public virtual int Repeats()
        {
            return TestData().Repeats;
        }

        public virtual double Qtg()
        {
            return TestData().Qtg;
        }

        public virtual double Qfrom()
        {
            return TestData().Qfrom;
        }

        public virtual double Qto()
        {
            return TestData().Qto;
        }

        public virtual double TargetVolume()
        {
            return TestData().TargetVolume;
        }

        public virtual double TargetTime()
        {
            return TestData().TargetTime;
        }

        public virtual string Method()
        {
            return TestData().Method;
        }

        public virtual double ErrLimLo()
        {
            return TestData().ErrLimLo;
        }

        public virtual double ErrLimHi()
        {
            return TestData().ErrLimHi;
        }

        public virtual double Uncertainty() {
            return TestData().ErrLimMargin;
        }
                
        /// <summary>
        /// This accessor and the ones below it read through WaterMeter, and some also read through
        /// its Batch, so those must be set.
        /// </summary>
        public virtual string ProcedureName()
        {
            return WaterMeter.Batch.ProcedureName;
        }

        public virtual int BatchNr()
        {
            return WaterMeter.Batch.BatchNr;
        }

        public virtual string SerialNr()
        {
            // A Secondary id selects the meter's auxiliary serial number. Any other id, for
            // example Pilot, selects the main SerialNr.
            return CompoundMeterId == (byte)Common.CompoundMeterId.Secondary ? WaterMeter.SerialNrAux : WaterMeter.SerialNr;
        }

        public virtual string EndState()
        {
            return WaterMeter.EndState;
        }

        public virtual double QRise()
        {
            return WaterMeter.QRise;
        }

        public virtual double QFall()
        {
            return WaterMeter.QFall;
        }

        public virtual bool Evaluate()
        {
            return TestData().Evaluate;
        }

        public virtual Publish Publish()
        {
            return (Publish)TestData().Publish;
        }

        public virtual WaterMeterData WaterMeterData()
        {
            return WaterMeter.WaterMeterData;
        }

        public virtual Batch Batch()
        {
            return WaterMeter.Batch;
        }

        // methods

        public virtual bool IsPilotRslt()
        {
            // Three ids count as a pilot result: Pilot, OIML and ZRE. Every other value returns
            // false.
            return CompoundMeterId == (byte)Common.CompoundMeterId.Pilot || CompoundMeterId == (byte)Common.CompoundMeterId.OIML || CompoundMeterId == (byte)Common.CompoundMeterId.ZRE;
        }

        public virtual bool IsPulses()
        {
            // Auto is treated the same as Pulses. A reader in Auto mode therefore returns true
            // here and false from IsCamera, IsDataStream and IsManual.
            return RegReaderType == (byte)Common.RegReaderType.Pulses || RegReaderType == (byte)Common.RegReaderType.Auto;
        }

        public virtual bool IsCamera()
        {
            return RegReaderType == (byte)Common.RegReaderType.Camera;
        }

        public virtual bool IsDataStream()
        {
            return RegReaderType == (byte)Common.RegReaderType.DataStream;
        }

        public virtual bool IsManual()
        {
            return RegReaderType == (byte)Common.RegReaderType.Manual;
        }

        /**
         * Format string is, for example: "Yes~No~n/a~format2~format3~"
         * The first string is returned if Passed is true, the second one if Passed is false (Strings.No if it is missing).
         * If no format is specified, the evaluation-aware text of Utils.PassedColorStr is returned.
         */
        public virtual string PassedColorStr(string yesNoFormatOrEmpty)
        {
            // A null or empty format hands the decision to Utils, which also takes the TestData's
            // Evaluate flag into account.
            if (string.IsNullOrEmpty( yesNoFormatOrEmpty))
                return Utils.PassedColorStr(Passed, Evaluate());
            var strs = yesNoFormatOrEmpty.Split('~');
            // Example: with format "~Fail" and Passed true, strs[0] is "" and an empty string is
            // returned. With format "Pass" and Passed false, strs has one entry, so Strings.No is
            // returned.
            return Passed ? strs[0] : strs.Length >= 2 ? strs[1] : Strings.No;
        }

        // construction

        public MeterTestRslt()
        {
            TestDone = false;
            Passed = false;
        }

        public MeterTestRslt(WaterMeter waterMeter, TestRslt testRslt, CompoundMeterId compoundMeterId)
            : this() {
            WaterMeter = waterMeter;
            TestRslt = testRslt;
            CompoundMeterId = (byte)compoundMeterId;
        }

        public MeterTestRslt(MeterTestRslt oriMTR) {
            // Copies only the measured values. WaterMeter and TestRslt stay null and Id stays 0,
            // so the pass-through accessors throw until the links are set. A null original leaves
            // every field at its default.
            CopyContentFrom(oriMTR);
        }

        public virtual void CopyContentFrom(MeterTestRslt src)
        {
            // A null source is ignored. Associations and Id are never copied.
            if (src == null)
                return;
            CompoundMeterId = src.CompoundMeterId;
            RegReaderType = src.RegReaderType;
            PulsesMeter = src.PulsesMeter;
            PulsesMaster = src.PulsesMaster;
            PulsesPerLiter = src.PulsesPerLiter;
            VolumeStart = src.VolumeStart;
            VolumeEnd = src.VolumeEnd;
            VolumeMeter = src.VolumeMeter;
            VolumeRef = src.VolumeRef;
            TimestampStart = src.TimestampStart;
            TimestampEnd = src.TimestampEnd;
            TestTime = src.TestTime;
            Error = src.Error;
            ErrorIndicators = src.ErrorIndicators;
            InfoIndicators = src.InfoIndicators;
            KorrErrQ = src.KorrErrQ;
            TestDone = src.TestDone;
            Passed = src.Passed;
            LastError = src.LastError;
        }

        public override string ToString()
        {
            // The null check lets a detached instance print without throwing, falling back to the
            // type name.
            return TestRslt != null ? Name() : base.ToString();
        }

        public virtual void WriteBinary(System.IO.BinaryWriter writer)
        {
            // This order and these types must match ReadBinary exactly. For example,
            // CompoundMeterId is one byte and RegReaderType is a four-byte int, so changing any
            // type shifts every field after it.
            writer.Write(Id);
            writer.Write(CompoundMeterId);
            writer.Write(RegReaderType);
            writer.Write(PulsesMeter);
            writer.Write(PulsesMaster);
            writer.Write(PulsesPerLiter);
            writer.Write(VolumeStart);
            writer.Write(VolumeEnd);
            writer.Write(VolumeMeter);
            writer.Write(VolumeRef);
            writer.Write(TimestampStart);
            writer.Write(TimestampEnd);
            writer.Write(TestTime);
            writer.Write(Error);
            writer.Write(ErrorIndicators);
            writer.Write(InfoIndicators);
            writer.Write(KorrErrQ);
            writer.Write(TestDone);
            writer.Write(Passed);
            writer.Write(LastError);
            // The test result itself is not serialized. Its name and part are written so
            // ReadBinary can look it up again; they become an empty string and 0 when no test
            // result is linked. WaterMeter is not written at all.
            writer.Write(TestRslt != null && (TestRslt.Name() != null) ? TestRslt.Name() : string.Empty);
            writer.Write(TestRslt != null ? TestRslt.Part : 0);
        }

        public virtual void ReadBinary(System.IO.BinaryReader reader, IList<TestRslt> testResults)
        {
            // Reads the fields in exactly the order WriteBinary writes them. WaterMeter is left
            // untouched.
            Id = reader.ReadInt32();
            CompoundMeterId = reader.ReadByte();
            RegReaderType = reader.ReadInt32();
            PulsesMeter = reader.ReadDouble();
            PulsesMaster = reader.ReadDouble();
            PulsesPerLiter = reader.ReadDouble();
            VolumeStart = reader.ReadDouble();
            VolumeEnd = reader.ReadDouble();
            VolumeMeter = reader.ReadDouble();
            VolumeRef = reader.ReadDouble();
            TimestampStart = reader.ReadDouble();
            TimestampEnd = reader.ReadDouble();
            TestTime = reader.ReadDouble();
            Error = reader.ReadDouble();
            ErrorIndicators = reader.ReadInt64();
            InfoIndicators = reader.ReadInt64();
            KorrErrQ = reader.ReadDouble();
            TestDone = reader.ReadBoolean();
            Passed = reader.ReadBoolean();
            LastError = reader.ReadDouble();
            // Cleared first so that an earlier link does not survive when the lookup below finds
            // nothing.
            TestRslt = null;
            var name = reader.ReadString();
            var part = reader.ReadInt32();
            // A null list or an empty name leaves TestRslt null. Otherwise the first entry
            // matching both name and part is attached, and any later duplicates are ignored.
            if (testResults != null && !string.IsNullOrEmpty(name)) {
                foreach (var testRslt in testResults) {
                    if (testRslt.Name() == name && testRslt.Part == part) {
                        TestRslt = testRslt;              // attach the test result
                        break;
                    }
                }
            }
        }

    }
}
