/*
 * Maps a reference record with its names, codes, order name and workflow, and owns its records and
 * step records.
 */
using FluentNHibernate.Mapping;
using SharedDatabase.Entities;

namespace SharedDatabase.Mappings
{
    class ReferenceRecordMap : ClassMap<ReferenceRecord>
    {
        public ReferenceRecordMap()
        {
            Id(x => x.Id);

            Map(x => x.Name1);
            Map(x => x.Code1);
            Map(x => x.Name2);
            Map(x => x.Code2);
            Map(x => x.Code3);
            Map(x => x.Code4);
            Map(x => x.POName);
            Map(x => x.Workflow);
            Map(x => x.Timestamp);

            // Cascade.All saves and deletes both collections with this record. Their default key
            // column, ReferenceRecord_id, is the same one that RecordMap and StepRecordMap
            // reference.
            HasMany(x => x.Records).Cascade.All();
            HasMany(x => x.StepRecords).Cascade.All();
        }
    }
}
