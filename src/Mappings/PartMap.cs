/*
 * Maps a Part with its code settings and step number. Each part is linked to its owning Process
 * and to a workstep.
 */
using FluentNHibernate.Mapping;
using SharedDatabase.Entities;

namespace SharedDatabase.Mappings
{
    class PartMap : ClassMap<Part>
    {
        public PartMap()
        {
            Id(x => x.Id);

            Map(x => x.Name);
            Map(x => x.Description);
            Map(x => x.CodeType);
            Map(x => x.CodeForm);
            Map(x => x.CodeLocation);
            Map(x => x.DefaultCode);
            Map(x => x.LifetimeManagement);
            Map(x => x.StepNumber);
            // Process_id is the default key column of the Parts collection in ProcessMap, so both
            // ends share one foreign key.
            References(x => x.Workflow)
                .Column("Process_id");
            References(x => x.Workstep);
        }
    }
}
