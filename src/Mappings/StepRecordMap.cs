/*
 * Maps one step's outcome, which belongs to a reference record and owns the records made in that
 * step.
 */
using FluentNHibernate.Mapping;
using SharedDatabase.Entities;

namespace SharedDatabase.Mappings
{
    class StepRecordMap : ClassMap<StepRecord>
    {
        public StepRecordMap()
        {
            Id(x => x.Id);

            Map(x => x.Timestamp);
            Map(x => x.Workstep);
            Map(x => x.Workplace);
            Map(x => x.User);
            Map(x => x.Result);

            References(x => x.ReferenceRecord);
            // These records also sit in a ReferenceRecord collection, so deleting either parent
            // cascades to them.
            HasMany(x => x.Records).Cascade.All();
        }
    }
}
