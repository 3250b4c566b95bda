/*
 * Maps one meter test result to its own table. Pulse counts, volumes, timestamps, error and pass
 * flags are plain columns, and the mapping computes none of them.
 */
using FluentNHibernate.Mapping;
using SharedDatabase.Entities;

namespace SharedDatabase.Mappings
{
    class MeterTestRsltMap : ClassMap<MeterTestRslt>
    {
        public MeterTestRsltMap()
        {
            Id(x => x.Id);

            Map(x => x.CompoundMeterId);
            Map(x => x.RegReaderType);
            Map(x => x.PulsesMeter);
            Map(x => x.PulsesMaster);
            Map(x => x.PulsesPerLiter);
            Map(x => x.VolumeStart);
            Map(x => x.VolumeEnd);
            Map(x => x.VolumeMeter);
            Map(x => x.VolumeRef);
            Map(x => x.TimestampStart);
            Map(x => x.TimestampEnd);
            Map(x => x.TestTime);
            Map(x => x.Error);
            Map(x => x.TestDone);
            Map(x => x.Passed);
            // These many-to-one links are stored as foreign key columns, by default named
            // WaterMeter_id and TestRslt_id.
            References(x => x.WaterMeter);
            References(x => x.TestRslt);
        }
    }
}
