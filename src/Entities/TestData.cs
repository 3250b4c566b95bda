/*
 * Holds a test's stored definition in virtual members and copies it to and from a binary stream.
 * WriteBinary and ReadBinary handle the same seventeen fields in the same order and with matching
 * types, so a record written by one reads back with the other. A field added to one method must go
 * in at the same place in the other, or every later field is read from the wrong bytes.
 */
using System.IO;

namespace SharedDatabase.Entities
{
    /// <summary>
    /// A test's definition: flows, target, limits and how it is evaluated and published.
    /// </summary>
    public class TestData
    {
        /// <summary>
        /// The setter is protected, so from outside only ReadBinary, or a derived class, can assign
        /// the Id.
        /// </summary>
        public virtual int Id { get; protected set; }
        public virtual string Name { get; set; }
        public virtual double Qtg { get; set; }
        public virtual double Qfrom { get; set; }
        public virtual double Qto { get; set; }
        public virtual bool IsFromToInPct { get; set; }
        public virtual double TargetVolume { get; set; }
        public virtual double TargetTime { get; set; }
        public virtual int Repeats { get; set; }
        public virtual string Method { get; set; }
        public virtual double ErrLimLo { get; set; }
        public virtual double ErrLimHi { get; set; }
        public virtual double ErrLimMargin { get; set; }
        /// <summary>
        /// Publish is an int here, not the Publish enum, so it is written and read with the Int32
        /// calls.
        /// </summary>
        public virtual int Publish { get; set; }
        public virtual bool Evaluate { get; set; }
        public virtual float TempLimLo { get; set; }
        public virtual float TempLimHi { get; set; }

        public TestData()
        {
            // Starting from empty strings keeps Name and Method non-null on a new object.
            Name = string.Empty;
            Method = string.Empty;
        }

        public virtual void WriteBinary(BinaryWriter writer)
        {
            writer.Write(Id);
            // BinaryWriter.Write(string) throws on null, so a null Name is written as empty and
            // reads back as an empty string.
            writer.Write(Name != null ? Name : string.Empty);
            writer.Write(Qtg);
            writer.Write(Qfrom);
            writer.Write(Qto);
            writer.Write(IsFromToInPct);
            writer.Write(TargetVolume);
            writer.Write(TargetTime);
            writer.Write(Repeats);
            writer.Write(Method != null ? Method : string.Empty);
            writer.Write(ErrLimLo);
            writer.Write(ErrLimHi);
            writer.Write(ErrLimMargin);
            writer.Write(Publish);
            writer.Write(Evaluate);
            // The temperature limits are floats and take four bytes each, not the eight of the
            // double fields.
            writer.Write(TempLimLo);
            writer.Write(TempLimHi);
        }

        public virtual void ReadBinary(BinaryReader reader)
        {
            // A stream that ends early throws EndOfStreamException, and the fields read before
            // that point stay assigned.
            Id = reader.ReadInt32();
            Name = reader.ReadString();
            Qtg = reader.ReadDouble();
            Qfrom = reader.ReadDouble();
            Qto = reader.ReadDouble();
            IsFromToInPct = reader.ReadBoolean();
            TargetVolume = reader.ReadDouble();
            TargetTime = reader.ReadDouble();
            Repeats = reader.ReadInt32();
            Method = reader.ReadString();
            ErrLimLo = reader.ReadDouble();
            ErrLimHi = reader.ReadDouble();
            ErrLimMargin = reader.ReadDouble();
            Publish = reader.ReadInt32();
            Evaluate = reader.ReadBoolean();
            TempLimLo = reader.ReadSingle();
            TempLimHi = reader.ReadSingle();
        }
    }
}
