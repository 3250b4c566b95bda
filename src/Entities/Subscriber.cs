using System.Collections.Generic;

namespace SharedDatabase.Entities
{
    // Table Users {*}--{*} Events (for all Events our users are Subscriber) Users ->UserGroups p
    /// <summary>
    /// Events scriber is a <see cref="Person"/> or any other object or process interested in <see cref="Event"/>s, 
    /// configured within <see cref="EventSubscription"/>.
    /// </summary>
    public class Subscriber
    {
#region persistent fields
        public virtual int Id {          
            get {
                return _id;
            }
            protected set {
                _id = value;
            }
        }
        private int _id;

        public virtual string Name {
            get {
                return _name;
            }
            set {
                _name = value;
            }
        }
        private string _name;


        /// <summary>
        /// Held as a 64-bit value and printed in hex by ToString.
        /// </summary>
        public virtual long Groups {
            get;
            set;
        }

        public virtual string DeliveryService {
            get;
            set;
        }

        public virtual string Parameters {
            get;
            set;
        }
#endregion
        public virtual IList<Event> Events { get; set; }

        public Subscriber() {
            Events = new List<Event>();
        }

        public Subscriber(string name, long groups, string deliveryService, string parameters) : this() {
            Name = name;
            Groups = groups;
            DeliveryService = deliveryService;
            Parameters = parameters;
        }

        public override string ToString() {
            // X2 sets only a minimum of two hex digits, so large group values print longer.
            return string.Format("{0} {1:X2} {2} {3}", Name, Groups, DeliveryService, Parameters);
        }
    }
}
