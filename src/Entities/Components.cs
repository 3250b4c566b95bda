/*
 * Records the component set of one test bench, such as pump, regulating valve, flowmeter,
 * diverter, scale and three custom slots, as strings. Equals compares every field except Id, and
 * UpdateList uses it to keep a list free of duplicates by returning an existing equal entry
 * instead of adding a new one. WriteBinary and ReadBinary store the fields in one fixed order, Id
 * first, which both methods must keep.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SharedDatabase.Entities
{
	public class Components
	{
		#region saved properties (from database)
		public virtual int Id { get; protected set; }
		public virtual int TestBenchId { get; set; }
		public virtual string TestBenchName { get; set; }
		public virtual string Pump { get; set; }
		public virtual string RegValve { get; set; }
		public virtual string Flowmeter { get; set; }
		public virtual string Diverter { get; set; }
		public virtual string Scale { get; set; }
		public virtual string Custom1 { get; set; }
		public virtual string Custom2 { get; set; }
		public virtual string Custom3 { get; set; }
		#endregion

		public Components()
		{
			TestBenchId = 0;
			TestBenchName = string.Empty;
			Pump = string.Empty;
			RegValve = string.Empty;
			Flowmeter = string.Empty;
			Diverter = string.Empty;
			Scale =string.Empty;
            Custom1 = string.Empty;
            Custom2 = string.Empty;
            Custom3 = string.Empty;
        }

		/// <summary>
		/// Arguments come in the order pump, flowmeter, scale, regValve, diverter, which differs
		/// from the property order; the custom slots start empty.
		/// </summary>
		public Components(int benchId, string benchName, string pump, string flowmeter, string scale, string regValve, string diverter)
		{
			TestBenchId = benchId;
			TestBenchName = benchName;
			Pump = pump;
			RegValve = regValve;
			Flowmeter = flowmeter;
			Diverter = diverter;
			Scale = scale;
			Custom1 = string.Empty;
			Custom2 = string.Empty;
            Custom3 = string.Empty;
        }

		/// <summary>
		/// Copies every field but Id, which stays 0, so the copy is Equal to the original.
		/// </summary>
		public Components(Components oriComponents)
		{
			TestBenchId = oriComponents.TestBenchId;
			TestBenchName = oriComponents.TestBenchName;
			Pump = oriComponents.Pump;
			RegValve = oriComponents.RegValve;
			Flowmeter = oriComponents.Flowmeter;
			Diverter = oriComponents.Diverter;
			Scale = oriComponents.Scale;
            Custom1 = oriComponents.Custom1;
            Custom2 = oriComponents.Custom2;
            Custom3 = oriComponents.Custom3;
        }

		/// <summary>
		/// Taking a Components argument makes this an overload, not an override of object.Equals;
		/// string != compares values ordinally, and Id is not compared, so records with different
		/// Ids but equal fields count as equal.
		/// </summary>
		public virtual bool Equals(Components bc)
		{
			if (TestBenchId != bc.TestBenchId) return false;
			if (TestBenchName != bc.TestBenchName) return false;
			if (Pump != bc.Pump) return false;
			if (RegValve != bc.RegValve) return false;
			if (Flowmeter != bc.Flowmeter) return false;
			if (Diverter != bc.Diverter) return false;
            if (Scale != bc.Scale) return false;
            if (Custom1 != bc.Custom1) return false;
            if (Custom2 != bc.Custom2) return false;
            if (Custom3 != bc.Custom3) return false;
            //... if more is added, need to be taken care of here

            return true;
		}

		// Search the list for the given item and if not found, add the given to the list; if an equal one exists, the existing is returned
		public static Components UpdateList(IList<Components> list, Components item)
		{
			// A null item returns null without touching the list; otherwise callers get either an
			// existing equal entry or the item just added, so they should keep the returned object
			// rather than the one they passed.
			if (null == item) return null;
			Components ret = list.FirstOrDefault(x => x.Equals(item));
			if (null != ret) return ret;
      // ... was not found so need to add it; this should not fail as we search first
			list.Add(item);
			return item;
		}

		/// <summary>
		/// Null strings are written as empty, so ReadBinary, which reads the same order, returns ""
		/// where null was written.
		/// </summary>
		public virtual void WriteBinary(System.IO.BinaryWriter writer)
		{
			writer.Write(Id);
			writer.Write(TestBenchId);
			writer.Write(TestBenchName != null ? TestBenchName : string.Empty);
			writer.Write(Pump != null ? Pump : string.Empty);
			writer.Write(RegValve != null ? RegValve : string.Empty);
			writer.Write(Flowmeter != null ? Flowmeter : string.Empty);
			writer.Write(Diverter != null ? Diverter : string.Empty);
			writer.Write(Scale != null ? Scale : string.Empty);
      writer.Write(Custom1 != null ? Custom1 : string.Empty);
      writer.Write(Custom2 != null ? Custom2 : string.Empty);
      writer.Write(Custom3 != null ? Custom3 : string.Empty);
    }

    public virtual void ReadBinary(System.IO.BinaryReader reader)
    {
      Id = reader.ReadInt32();
      TestBenchId = reader.ReadInt32();
      TestBenchName = reader.ReadString();
      Pump = reader.ReadString();
      RegValve = reader.ReadString();
      Flowmeter = reader.ReadString();
      Diverter = reader.ReadString();
      Scale = reader.ReadString();
      Custom1 = reader.ReadString();
      Custom2 = reader.ReadString();
      Custom3 = reader.ReadString();
    }
	}
}
