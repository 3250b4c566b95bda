/*
 * Maps WorkplaceRegistration with Fluent NHibernate as a flat table: an Id and nine plain columns.
 * The user is kept as a UserName string, not as a reference to User.
 */
using FluentNHibernate.Mapping;
using SharedDatabase.Entities;

namespace SharedDatabase.Mappings
{
    class WorkplaceRegistrationMap : ClassMap<WorkplaceRegistration>
    {
        public WorkplaceRegistrationMap()
        {
            Id(x => x.Id);

            Map(x => x.Workplace);
            Map(x => x.Active);
            Map(x => x.TimeStamp);
            Map(x => x.ValidUntil);
            Map(x => x.UserName);
            Map(x => x.IPAddress);
            Map(x => x.ProcessName);
            Map(x => x.WorkstepName);
            Map(x => x.Count);
        }
    }
}
