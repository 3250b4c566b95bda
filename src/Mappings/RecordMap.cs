/*
 * Maps a single recorded code and result. Two foreign keys tie it to both its step record and its
 * reference record.
 */
using FluentNHibernate.Mapping;
using SharedDatabase.Entities;

namespace SharedDatabase.Mappings
{
    class RecordMap : ClassMap<Record>
    {
        public RecordMap()
        {
            Id(x => x.Id);

            Map(x => x.Name);
            Map(x => x.Code);
            Map(x => x.Result);
            Map(x => x.Note);

            References(x => x.StepRecord);
            References(x => x.ReferenceRecord);
        }
    }
}
