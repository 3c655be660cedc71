// Stand-in for CAB's event broker: joins [EventPublication] events to [EventSubscription] methods
// by topic name. A publication's scope limits the subscribers it reaches (Global: all; WorkItem: the
// publisher's WorkItem; Descendants: that WorkItem and its children). Subscribers run on the
// publisher's thread, on the user-interface thread (the synchronization context that was current
// when they subscribed) or on a pool thread, as their ThreadOption asks.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    internal sealed class EventBrokerService
    {
        private const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private sealed class Subscription
        {
            /// <summary>
            /// Holds the subscriber strongly until its tear-down action runs; CAB's event broker
            /// keeps subscribers through weak references.
            /// </summary>
            public object Subscriber;
            public MethodInfo Method;
            public WorkItem WorkItem;
            public ThreadOption Thread;
            public SynchronizationContext Context;
        }

        private sealed class Publication
        {
            public string Topic;
            public WorkItem WorkItem;
            public PublicationScope Scope;
            public EventBrokerService Broker;

            public void Fire(object sender, object e)
            {
                Broker.Fire(this, sender, e);
            }
        }

        private static readonly MethodInfo FireMethod = typeof(Publication).GetMethod("Fire");

        private readonly Dictionary<string, List<Subscription>> _subscriptions = new Dictionary<string, List<Subscription>>();
        private readonly object _lock = new object();

        public void Register(WorkItem workItem, object item, List<Action> tearDown)
        {
            for (Type t = item.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (EventInfo ev in t.GetEvents(Instance | BindingFlags.DeclaredOnly))
                {
                    foreach (EventPublicationAttribute a in ev.GetCustomAttributes(typeof(EventPublicationAttribute), true))
                    {
                        Publication p = new Publication { Topic = a.Topic, WorkItem = workItem, Scope = a.Scope, Broker = this };
                        Delegate handler = Delegate.CreateDelegate(ev.EventHandlerType, p, FireMethod);
                        MethodInfo add = ev.GetAddMethod(true);
                        MethodInfo remove = ev.GetRemoveMethod(true);
                        add.Invoke(item, new object[] { handler });
                        tearDown.Add(delegate { remove.Invoke(item, new object[] { handler }); });
                    }
                }
                foreach (MethodInfo m in t.GetMethods(Instance | BindingFlags.DeclaredOnly))
                {
                    foreach (EventSubscriptionAttribute a in m.GetCustomAttributes(typeof(EventSubscriptionAttribute), true))
                    {
                        Subscription s = new Subscription
                        {
                            Subscriber = item,
                            Method = m,
                            WorkItem = workItem,
                            Thread = a.Thread,
                            Context = SynchronizationContext.Current
                        };
                        string topic = a.Topic;
                        lock (_lock)
                        {
                            List<Subscription> list;
                            if (!_subscriptions.TryGetValue(topic, out list))
                                _subscriptions[topic] = list = new List<Subscription>();
                            list.Add(s);
                        }
                        tearDown.Add(delegate { lock (_lock) { _subscriptions[topic].Remove(s); } });
                    }
                }
            }
        }

        private static bool Reaches(Publication p, Subscription s)
        {
            switch (p.Scope)
            {
                case PublicationScope.WorkItem:
                    return s.WorkItem == p.WorkItem;
                case PublicationScope.Descendants:
                    return s.WorkItem.IsDescendantOf(p.WorkItem);
                default:
                    return true;
            }
        }

        private void Fire(Publication p, object sender, object e)
        {
            Subscription[] targets;
            lock (_lock)
            {
                List<Subscription> list;
                if (!_subscriptions.TryGetValue(p.Topic, out list))
                    return;
                targets = list.ToArray();
            }

            List<Exception> errors = new List<Exception>();
            foreach (Subscription s in targets)
            {
                if (!Reaches(p, s))
                    continue;
                object[] args = new object[] { sender, e };
                Subscription target = s;
                switch (s.Thread)
                {
                    case ThreadOption.Background:
                        ThreadPool.QueueUserWorkItem(delegate { Invoke(target, args, null); });
                        break;
                    case ThreadOption.UserInterface:
                        if (s.Context != null && SynchronizationContext.Current != s.Context)
                            s.Context.Send(delegate { Invoke(target, args, errors); }, null);
                        else
                            Invoke(s, args, errors);
                        break;
                    default:
                        Invoke(s, args, errors);
                        break;
                }
            }
            if (errors.Count > 0)
                throw new EventTopicException(p.Topic, errors);
        }

        private static void Invoke(Subscription s, object[] args, List<Exception> errors)
        {
            try
            {
                s.Method.Invoke(s.Subscriber, args);
            }
            catch (TargetInvocationException ex)
            {
                if (errors == null)
                    throw Builder.Unwrap(ex);
                errors.Add(Builder.Unwrap(ex));
            }
        }
    }

    /// <summary>Thrown after a topic was fired when one or more subscribers failed.</summary>
    public class EventTopicException : Exception
    {
        /// <summary>
        /// Keeps only the first failure, as message and inner exception; CAB's EventTopicException
        /// also exposes every failure through its Exceptions property.
        /// </summary>
        public EventTopicException(string topic, IList<Exception> exceptions)
            : base("One or more subscribers of topic " + topic + " failed: " + exceptions[0].Message, exceptions[0])
        {
        }
    }
}
