/*
 * Maps a subscriber's name, groups value, delivery service and parameters as plain columns. Groups
 * is not an association here.
 */
using FluentNHibernate.Mapping;
using SharedDatabase.Entities;


namespace SharedDatabase.Mappings
{
	class SubscriberMap : ClassMap<Subscriber>
    {
        public SubscriberMap()
        {
            Id(x => x.Id);

            Map(x => x.Name);
			Map(x => x.Groups);
			Map(x => x.DeliveryService);
			Map(x => x.Parameters);
			
            // Because this side is inverse, EventSubscriber rows are written from
            // Event.Subscribers, not from this collection.
            HasManyToMany(x => x.Events)
                .Table("EventSubscriber")
                .Cascade.SaveUpdate()
                .Inverse();
        }
    }
}
