/*
 * Maps a Process with its release metadata and owns its parts and worksteps. Those are loaded in
 * order and saved or deleted along with the process.
 */
using FluentNHibernate.Mapping;
using SharedDatabase.Entities;

namespace SharedDatabase.Mappings
{
    class ProcessMap : ClassMap<Process>
    {
        public ProcessMap()
        {
            Id(x => x.Id);

            Map(x => x.ItemNr);
            Map(x => x.Name);
            Map(x => x.Description);
            // StringClob with varchar(8000) lets release notes go beyond the default string column
            // size.
            Map(x => x.ReleaseNotes).CustomType("StringClob").CustomSqlType("varchar(8000)");
            Map(x => x.CreatedBy).Column("UserName");
            Map(x => x.TimeStamp);
            Map(x => x.ApprovedBy);
            Map(x => x.TimeStamp2);
            Map(x => x.ReleaseStatus);
            // OrderBy sorts parts by StepNumber whenever the collection is loaded.
            HasMany(x => x.Parts).OrderBy("StepNumber").Cascade.All();
            HasMany(x => x.Worksteps).OrderBy("WorkstepNr").Cascade.All();
        }
    }
}
