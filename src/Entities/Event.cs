/*
 * Represents one logged event with its time, origin, class, severity and text, plus the
 * subscribers and subscriber groups it is meant for. The full constructor chains to the default
 * one so the subscriber list exists before it copies the caller's subscribers into it.
 */
using System.Collections.Generic;
using Common;
using System;

namespace SharedDatabase.Entities
{
    public class Event
    {
        public virtual int Id { get; protected set; }
        public virtual DateTime TimeStamp { get; set; }
        public virtual string Bench { get; set; }
        public virtual string Source { get; set; }
        public virtual EventClass EventClass { get; set; } // debug, info, warning etc...
        public virtual Severity Severity { get; set; } // critical, high, medium, low
        public virtual string Message { get; set; }
        public virtual string MoreInfo { get; set; }
        public virtual IList<Subscriber> Subscribers { get; set; }
        public virtual SubscriberGroup SubscriberGroups { get; set; }

        public Event()
        {
            this.Subscribers = new List<Subscriber>();
        }

        /// <summary>
        /// TimeStamp is local time at construction; subscribers are copied one by one into this
        /// event's own list, so later changes to the caller's list do not affect it, and a null
        /// list leaves it empty.
        /// </summary>
        public Event(string bench, string source, EventClass eventClass, Severity severity, string message, string moreInfo, IList<Subscriber> subscribers
            , SubscriberGroup subscriberGroups = SubscriberGroup.None) : this()
        {
            this.TimeStamp = DateTime.Now;
            this.Bench = bench;
            this.Source = source;
            this.EventClass = eventClass;
            this.Severity = severity;
            this.Message = message;
            this.MoreInfo = moreInfo;
            if (subscribers != null)
            {
                foreach (var s in subscribers)
                    this.Subscribers.Add(s);
            }
            this.SubscriberGroups = subscriberGroups;
        }

        public override string ToString()
        {
            // The time prints as a two-digit year, month and day, an underscore, then hours and
            // minutes in 24-hour form.
            return string.Format("{0:yyMMdd}_{0:HHmm} {1} {2} {3} {4} {5}", TimeStamp, Bench, Source, EventClass, Severity, Message);
        }
    }
}
