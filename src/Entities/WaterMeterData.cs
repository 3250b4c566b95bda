using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace SharedDatabase.Entities
{
    /// <summary>
    /// Represents a water meter type.
    /// </summary>
    public class WaterMeterData
    {
        #region Properties

        #region Primary key

        /// <summary>
        /// Unique ID of the object in the DB
        /// </summary>
        public virtual int Id { get; protected set; }

        #endregion Primary key

        #region Attributes

        /// <summary>
        /// Product name.
        /// </summary>
        public virtual string ProductName { get; set; }

        /// <summary>
        /// Water meter manufactory.
        /// </summary>
        public virtual string Producer { get; set; }

        /// <summary>
        /// Nominal diameter.
        /// </summary>
        public virtual double DN { get; set; }

        /// <summary>
        /// Laying length.
        /// </summary>
        public virtual double L { get; set; }

        /// <summary>
        /// Installation position.
        /// </summary>
        public virtual Common.Mounting Mounting { get; set; }

        /// <summary>
        /// Stores if Q3 is rated flow or permanent flow.
        /// If number is >0 the value of Q3 is rated flow else not.
        /// Specifies the number of multiplications necessary to lead to Q4, always according to the selected type, i.e. if this value is negative divide instead of multiply.
        /// </summary>
        public virtual sbyte Qnames { get; set; }

        /// <summary>
        /// Q4 value in [l/h] or [kg/h] or [cm^3/h]
        /// </summary>
        public virtual double Q4_Qmax { get; set; }

        /// <summary>
        /// Q3 value in [l/h] or [kg/h] or [cm^3/h]
        /// </summary>
        public virtual double Q3_Qn { get; set; }

        /// <summary>
        /// Q2 value in [l/h] or [kg/h] or [cm^3/h]
        /// </summary>
        public virtual double Q2_Qt { get; set; }

        /// <summary>
        /// Q1 value in [l/h] or [kg/h] or [cm^3/h]
        /// </summary>
        public virtual double Q1_Qmin { get; set; }

        /// <summary>
        /// Maximum permissible error when measuring Q4. Units: % (negative number)
        /// </summary>
        public virtual double ErrLimHiQ { get; set; }

        /// <summary>
        /// Maximum permissible error when measuring Q2 or Q1. Units: % (negative number)
        /// </summary>
        public virtual double ErrLimLoQ { get; set; }

        /// <summary>
        /// To specify water meters as per EN14154: Class 1, 1-2, 2, 1-2-3.
        /// </summary>
        public virtual string MetrologicalClass { get; set; }

        /// <summary>
        /// Temperature class as per DIN 52269. Range from T30-T180.
        /// </summary>
        public virtual Common.TemperatureClass TemperatureClass { get; set; }

        /// <summary>
        /// Max pressure loss 2.5, 6.3 or 10.0 m.
        /// </summary>
        public virtual Common.PressureLossClass PressureLossClass { get; set; }

        /// <summary>
        /// Maximum operating pressure 10 or 16 bar.
        /// </summary>
        public virtual Common.MaxAdmissiblePressure MaxAdmissiblePressure { get; set; }

        /// <summary>
        /// Flow profile sensitivity class U0 or U10.
        /// </summary>
        public virtual Common.FlowProfileSensitivityClass FlowProfileSensitivityClass { get; set; }

        /// <summary>
        /// Approval info.
        /// </summary>
        public virtual string ApprovalInfo { get; set; }

        /// <summary>
        /// Certificate as per EC.
        /// </summary>
        public virtual string Certificate { get; set; }

        /// <summary>
        /// Pulses per Liter.
        /// </summary>
        public virtual double PulsesPerLtr { get; set; }

        /// <summary>
        /// Water meter producer for compound water meters.
        /// </summary>
        public virtual string ProducerAux { get; set; }

        /// <summary>
        /// Q3 value in [l/h] or [kg/h] or [cm^3/h] for compound water meters.
        /// </summary>
        public virtual double Q3_Qn_Aux { get; set; }

        /// <summary>
        /// To specify water meters as per EN14154: Class 1, 1-2, 2 for compound water meters.
        /// </summary>
        public virtual string MetrologicalClassAux { get; set; }

        /// <summary>
        /// Approval info for compound water meters.
        /// </summary>
        public virtual string ApprovalInfoAux { get; set; }

        /// <summary>
        /// Measuring medium - water or heatwater.
        /// </summary>
        public virtual Common.Medium Medium { get; set; }

        /// <summary>
        /// Just for additional info.
        /// </summary>
        public virtual string Text1 { get; set; }

        /// <summary>
        /// Just for additional info.
        /// </summary>
        public virtual string Text2 { get; set; }

        /// <summary>
        /// Just for additional info.
        /// </summary>
        public virtual string Text3 { get; set; }

        /// <summary>
        /// Just for additional info.
        /// </summary>
        public virtual string Text4 { get; set; }

        /// <summary>
        /// Just for additional info.
        /// </summary>
        public virtual string Text5 { get; set; }

        /// <summary>
        /// True if main/aux (compound) water meter, false otherwise.
        /// </summary>
        public virtual Boolean Compound { get; set; }

        /// <summary>
        /// True if heatwater meter, false otherwise.
        /// </summary>
        public virtual Boolean HeatMeter { get; set; }

        /// <summary>
        /// ID field that can be used for your database.
        /// </summary>
        public virtual int WMTypeId { get; set; }

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance of the Entities.WaterMeterData class.
        /// </summary>
        public WaterMeterData()
        {
        }

        /// <summary>
        /// Copy constructor of water meter data object.
        /// </summary>
        /// <param name="oriWMData">Instance of the water meter data object for the copy</param>
        public WaterMeterData(WaterMeterData oriWMData)
        {
            // Id is not copied, so the copy carries the default Id until persisted; every other
            // mapped property is copied field by field, and a property added to the class must be
            // added here too or copies will silently drop it.
            ProductName = oriWMData.ProductName;
            Producer = oriWMData.Producer;
            DN = oriWMData.DN;
            L = oriWMData.L;
            Mounting = oriWMData.Mounting;
            Qnames = oriWMData.Qnames;
            Q4_Qmax = oriWMData.Q4_Qmax;
            Q3_Qn = oriWMData.Q3_Qn;
            Q2_Qt = oriWMData.Q2_Qt;
            Q1_Qmin = oriWMData.Q1_Qmin;
            ErrLimHiQ = oriWMData.ErrLimHiQ;
            ErrLimLoQ = oriWMData.ErrLimLoQ;
            MetrologicalClass = oriWMData.MetrologicalClass;
            TemperatureClass = oriWMData.TemperatureClass;
            PressureLossClass = oriWMData.PressureLossClass;
            MaxAdmissiblePressure = oriWMData.MaxAdmissiblePressure;
            FlowProfileSensitivityClass = oriWMData.FlowProfileSensitivityClass;
            ApprovalInfo = oriWMData.ApprovalInfo;
            Certificate = oriWMData.Certificate;
            PulsesPerLtr = oriWMData.PulsesPerLtr;
            ProducerAux = oriWMData.ProducerAux;
            Q3_Qn_Aux = oriWMData.Q3_Qn_Aux;
            MetrologicalClassAux = oriWMData.MetrologicalClassAux;
            ApprovalInfoAux = oriWMData.ApprovalInfoAux;
            Medium = oriWMData.Medium;
            Text1 = oriWMData.Text1;
            Text2 = oriWMData.Text2;
            Text3 = oriWMData.Text3;
            Text4 = oriWMData.Text4;
            Text5 = oriWMData.Text5;
            Compound = oriWMData.Compound;
            HeatMeter = oriWMData.HeatMeter;
            WMTypeId = oriWMData.WMTypeId;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Compares the properties of current object with the properties of the passed object.
        /// </summary>
        /// <param name="wmd">Water meter data object</param>
        /// <returns>True if equal, false otherwise</returns>
        public virtual bool Equals(WaterMeterData wmd)
        {
            // String comparison is ordinal and null-aware, so a null field and an empty string
            // count as different here even though WriteBinary stores both as empty.
            if (ProductName != wmd.ProductName) return false;
            if (Producer != wmd.Producer) return false;
            // Doubles are compared exactly; a value that went through a rounding step will not
            // match a stored value that differs in the last bit.
            if (DN != wmd.DN) return false;
            if (L != wmd.L) return false;
            if (Mounting != wmd.Mounting) return false;
            if (Qnames != wmd.Qnames) return false;
            if (Q4_Qmax != wmd.Q4_Qmax) return false;
            if (Q3_Qn != wmd.Q3_Qn) return false;
            if (Q2_Qt != wmd.Q2_Qt) return false;
            if (Q1_Qmin != wmd.Q1_Qmin) return false;
            if (ErrLimHiQ != wmd.ErrLimHiQ) return false;
            if (ErrLimLoQ != wmd.ErrLimLoQ) return false;
            if (MetrologicalClass != wmd.MetrologicalClass) return false;
            if (TemperatureClass != wmd.TemperatureClass) return false;
            if (PressureLossClass != wmd.PressureLossClass) return false;
            if (MaxAdmissiblePressure != wmd.MaxAdmissiblePressure) return false;
            if (FlowProfileSensitivityClass != wmd.FlowProfileSensitivityClass) return false;
            if (ApprovalInfo != wmd.ApprovalInfo) return false;
            if (Certificate != wmd.Certificate) return false;
            if (PulsesPerLtr != wmd.PulsesPerLtr) return false;
            if (ProducerAux != wmd.ProducerAux) return false;
            if (Q3_Qn_Aux != wmd.Q3_Qn_Aux) return false;
            if (MetrologicalClassAux != wmd.MetrologicalClassAux) return false;
            if (ApprovalInfoAux != wmd.ApprovalInfoAux) return false;
            if (Medium != wmd.Medium) return false;
            if (Text1 != wmd.Text1) return false;
            if (Text2 != wmd.Text2) return false;
            if (Text3 != wmd.Text3) return false;
            if (Text4 != wmd.Text4) return false;
            if (Text5 != wmd.Text5) return false;
            if (Compound != wmd.Compound) return false;
            if (HeatMeter != wmd.HeatMeter) return false;
            // Id is deliberately not part of the comparison, so a persisted row and an unsaved
            // copy with the same values are equal.
            if (WMTypeId != wmd.WMTypeId) return false;
            return true;
        }

        /// <summary>
        /// Returns a water meter type equal to the specified water meter data from a list, inserts new water meter type instance if not found.
        /// </summary>
        /// <param name="list">Water meter type list</param>
        /// <param name="item">Water meter data</param>
        /// <returns>Water meter type</returns>
        public static WaterMeterData UpdateList(IList<WaterMeterData> list, WaterMeterData item)
        {
            // protect null item
            if (item == null) return null;

            // Uses the field-wise Equals above, so the first entry with identical values wins and
            // duplicates already in the list are never reported.
            WaterMeterData existing = list.FirstOrDefault(x => x.Equals(item));
            // insert is not found
            if (existing == null)
            {
                // The passed instance itself is added and returned, not a copy, so later changes
                // to it also change the list entry.
                list.Add(item);
                return item;
            }
            return existing;
        }

        /// <summary>
        /// Write switch setting data to file in binary format.
        /// </summary>
        /// <param name="writer">Byte writer</param>
        public virtual void WriteBinary(BinaryWriter writer)
        {
            // The field order here is the file format; ReadBinary must read exactly the same types
            // in exactly the same order, and inserting or removing a field breaks every file
            // written before.
            writer.Write(Id);
            // Null strings are written as empty, because BinaryWriter.Write(string) throws on
            // null; after reading back they are empty, not null.
            writer.Write(ProductName != null ? ProductName : String.Empty);
            writer.Write(Producer != null ? Producer : String.Empty);
            writer.Write(DN);
            writer.Write(L);
            writer.Write((int)Mounting);
            // Qnames is widened to four bytes so it matches ReadInt32 in ReadBinary; the sign
            // survives, e.g. -2 is written as 0xFFFFFFFE and cast back to -2.
            writer.Write((int)Qnames);
            writer.Write(Q4_Qmax);
            writer.Write(Q3_Qn);
            writer.Write(Q2_Qt);
            writer.Write(Q1_Qmin);
            writer.Write(ErrLimHiQ);
            writer.Write(ErrLimLoQ);
            writer.Write(MetrologicalClass != null ? MetrologicalClass : String.Empty);
            writer.Write((int)TemperatureClass);
            writer.Write((int)PressureLossClass);
            writer.Write((int)MaxAdmissiblePressure);
            writer.Write((int)FlowProfileSensitivityClass);
            writer.Write(ApprovalInfo != null ? ApprovalInfo : String.Empty);
            writer.Write(Certificate != null ? Certificate : String.Empty);
            writer.Write(PulsesPerLtr);
            writer.Write(ProducerAux != null ? ProducerAux : String.Empty);
            writer.Write(Q3_Qn_Aux);
            writer.Write(MetrologicalClassAux != null ? MetrologicalClassAux : String.Empty);
            writer.Write(ApprovalInfoAux != null ? ApprovalInfoAux : String.Empty);
            writer.Write((int)Medium);
            writer.Write(Text1 != null ? Text1 : String.Empty);
            writer.Write(Text2 != null ? Text2 : String.Empty);
            writer.Write(Text3 != null ? Text3 : String.Empty);
            writer.Write(Text4 != null ? Text4 : String.Empty);
            writer.Write(Text5 != null ? Text5 : String.Empty);
            writer.Write(Compound);
            writer.Write(HeatMeter);
            // The record ends here with no length or version marker, so a reader cannot detect a
            // layout change.
            writer.Write(WMTypeId);
        }

        /// <summary>
        /// Read water meter data from file in binary format.
        /// </summary>
        /// <param name="reader">Byte reader</param>
        public virtual void ReadBinary(BinaryReader reader)
        {
            // Reads the fields in the exact order WriteBinary writes them; a mismatch shifts every
            // later field rather than throwing.
            Id = reader.ReadInt32();
            ProductName = reader.ReadString();
            Producer = reader.ReadString();
            DN = reader.ReadDouble();
            L = reader.ReadDouble();
            // Enum casts do not validate, so an unknown number from the file becomes an undefined
            // enum value without an error.
            Mounting = (Common.Mounting)reader.ReadInt32();
            // The narrowing cast keeps only the low byte, so a stored value outside -128...127
            // wraps instead of failing.
            Qnames = (sbyte)reader.ReadInt32();
            Q4_Qmax = reader.ReadDouble();
            Q3_Qn = reader.ReadDouble();
            Q2_Qt = reader.ReadDouble();
            Q1_Qmin = reader.ReadDouble();
            ErrLimHiQ = reader.ReadDouble();
            ErrLimLoQ = reader.ReadDouble();
            MetrologicalClass = reader.ReadString();
            TemperatureClass = (Common.TemperatureClass)reader.ReadInt32();
            PressureLossClass = (Common.PressureLossClass)reader.ReadInt32();
            MaxAdmissiblePressure = (Common.MaxAdmissiblePressure)reader.ReadInt32();
            FlowProfileSensitivityClass = (Common.FlowProfileSensitivityClass)reader.ReadInt32();
            ApprovalInfo = reader.ReadString();
            Certificate = reader.ReadString();
            PulsesPerLtr = reader.ReadDouble();
            ProducerAux = reader.ReadString();
            Q3_Qn_Aux = reader.ReadDouble();
            MetrologicalClassAux = reader.ReadString();
            ApprovalInfoAux = reader.ReadString();
            Medium = (Common.Medium)reader.ReadInt32();
            Text1 = reader.ReadString();
            Text2 = reader.ReadString();
            Text3 = reader.ReadString();
            Text4 = reader.ReadString();
            Text5 = reader.ReadString();
            Compound = reader.ReadBoolean();
            HeatMeter = reader.ReadBoolean();
            WMTypeId = reader.ReadInt32();
        }

        #endregion Public methods
    }
}
