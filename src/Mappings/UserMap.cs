using FluentNHibernate.Mapping;
using SharedDatabase.Entities;

namespace SharedDatabase.Mappings
{
    class UserMap : ClassMap<User>
    {
        public UserMap()
        {
            Id(x => x.Id);

            Map(x => x.UserName);
            Map(x => x.FullName);
            Map(x => x.Tag);
            Map(x => x.Number);
            Map(x => x.Password);
            Map(x => x.Password2);
            Map(x => x.Password3);
            Map(x => x.Password4);
            Map(x => x.LastPwChange);
            // Owner side of UsersGroups: GroupMap's side is inverse, so links are written from here.
            HasManyToMany(x => x.Groups)
                .Table("UsersGroups")
                .Cascade.SaveUpdate();
        }
    }
}
