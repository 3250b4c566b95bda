/*
 * Maps WaterMeter with Fluent NHibernate: an Id, plain columns, a reference to its WaterMeterData,
 * a reference back to its Batch, and a collection of test results that cascades every operation.
 */
using FluentNHibernate.Mapping;
using SharedDatabase.Entities;

namespace SharedDatabase.Mappings
{
    class WaterMeterMap : ClassMap<WaterMeter>
    {
        public WaterMeterMap()
        {
            // The entity's comment names its table T_WaterMeter.
            Table("T_WaterMeter");
            Id(x => x.Id);

            Map(x => x.SerialNr);
            Map(x => x.SerialNrAux);
            Map(x => x.RadioAddress);
            Map(x => x.PurchaseOrder);
            Map(x => x.YearOfProduction);
            Map(x => x.WMPosition);
            Map(x => x.EndState);
            Map(x => x.EndStateAux);
            Map(x => x.QRise);
            Map(x => x.QFall);
            Map(x => x.ErrorFlags);
            Map(x => x.InfoFlags);
            Map(x => x.Passed);
            Map(x => x.ResultCode);
            Map(x => x.ArchivePath);
            Map(x => x.Remark);
            Map(x => x.AssignedSerialNr);
            Map(x => x.Prefix);
            Map(x => x.Suffix);
            Map(x => x.CompleteSerialNr);
            Map(x => x.OriRadioAddress);
            Map(x => x.WMTypeRevision);
            Map(x => x.Pruefindex);
            Map(x => x.HydrPruefung);
            Map(x => x.Workflow);
            Map(x => x.LastRecordIsNok);
            Map(x => x.PrintLabel);
            // Saves and updates cascade to the referenced data, so a new WaterMeterData need not
            // be saved first. Deleting a meter leaves that data row in place.
            References(x => x.WaterMeterData).Cascade.SaveUpdate();
            // No cascade here: the meter only points at its batch, and cascading runs from
            // BatchMap's WaterMeters collection down to the meters.
            References(x => x.Batch);
            HasMany(x => x.MeterTestRslts).Cascade.All();
            Map(x => x.Disabled);
        }
    }
}
