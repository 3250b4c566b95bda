/*
 * Maps Group rows and their many-to-many link to users, which is kept in the UsersGroups table.
 */
using FluentNHibernate.Mapping;
using SharedDatabase.Entities;


namespace SharedDatabase.Mappings
{
    class GroupMap : ClassMap<Group>
    {
        public GroupMap()
        {
            Id(x => x.Id);

            Map(x => x.GID).Column("Name");
            Map(x => x.AccessFlags);

            // Inverse leaves writing UsersGroups rows to the other end, so a change made only to
            // Group.Users is not saved.
            HasManyToMany(x => x.Users)
                .Table("UsersGroups")
                .Cascade.SaveUpdate()
                .Inverse();
        }
    }
}
