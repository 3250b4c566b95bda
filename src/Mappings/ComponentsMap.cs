/*
 * Maps Components with Fluent NHibernate: an Id and ten plain columns, with no references or
 * collections, so each row stands on its own.
 */
using FluentNHibernate.Mapping;
using SharedDatabase.Entities;

namespace SharedDatabase.Mappings
{
    class ComponentsMap : ClassMap<Components>
    {
        public ComponentsMap()
        {
            Id(x => x.Id);

            Map(x => x.TestBenchId);
            Map(x => x.TestBenchName);
            Map(x => x.Pump);
            Map(x => x.RegValve);
            Map(x => x.Flowmeter);
            Map(x => x.Diverter);
            Map(x => x.Scale);
            Map(x => x.Custom1);
            Map(x => x.Custom2);
            Map(x => x.Custom3);
        }
    }
}
