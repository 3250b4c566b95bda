/*
 * Maps each Event property to its own column. This end owns the EventSubscriber join table,
 * because SubscriberMap marks its side inverse.
 */
using FluentNHibernate.Mapping;
using SharedDatabase.Entities;


namespace SharedDatabase.Mappings
{
    class EventMap : ClassMap<Event>
    {
        public EventMap()
        {
            Id(x => x.Id);

            Map(x => x.TimeStamp);
            Map(x => x.Bench);
            Map(x => x.Source);
            Map(x => x.EventClass);
            Map(x => x.Severity);
            Map(x => x.Message);
            Map(x => x.MoreInfo);

            // SaveUpdate saves new subscribers along with an event but never deletes them.
            HasManyToMany(x => x.Subscribers)
                .Table("EventSubscriber")
                .Cascade.SaveUpdate();
        }
    }
}
