/*
 * Maps Workstep with Fluent NHibernate: plain columns, references to its Workflow and to a
 * ReferencePart, and a Parts collection. Nothing cascades, so parts must be saved on their own.
 */
using FluentNHibernate.Mapping;
using SharedDatabase.Entities;

namespace SharedDatabase.Mappings
{
    class WorkstepMap : ClassMap<Workstep>
    {
        public WorkstepMap()
        {
            Id(x => x.Id);

            Map(x => x.WorkstepNr);
            Map(x => x.Name);
            Map(x => x.Description);
            Map(x => x.CheckPartNr);
            Map(x => x.AllowRepairs);
            // Like Part, the process key column is Process_id.
            References(x => x.Workflow)
                .Column("Process_id");
            References(x => x.ReferencePart);
            HasMany(x => x.Parts);
        }
    }
}
