// Stand-in for Prism's event aggregator (stubs/Prism): real publish/subscribe. UIThread
// subscribers run through the SynchronizationContext captured when the aggregator was made, or
// on the publisher's thread when there was none.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Prism.Events
{
    public enum ThreadOption
    {
        PublisherThread,
        UIThread
    }

    public interface IEventAggregator
    {
        TEvent GetEvent<TEvent>() where TEvent : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();
        private readonly SynchronizationContext _uiContext = SynchronizationContext.Current;

        public TEvent GetEvent<TEvent>() where TEvent : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEvent), out var existing))
                {
                    existing = new TEvent { UIContext = _uiContext };
                    _events.Add(typeof(TEvent), existing);
                }
                return (TEvent)existing;
            }
        }
    }

    public abstract class EventBase
    {
        private readonly List<KeyValuePair<ThreadOption, Action<object>>> _subscribers = new List<KeyValuePair<ThreadOption, Action<object>>>();

        internal SynchronizationContext UIContext { get; set; }

        protected void AddSubscriber(ThreadOption threadOption, Action<object> action)
        {
            lock (_subscribers)
                _subscribers.Add(new KeyValuePair<ThreadOption, Action<object>>(threadOption, action));
        }

        protected void InternalPublish(object payload)
        {
            KeyValuePair<ThreadOption, Action<object>>[] subscribers;
            lock (_subscribers)
                subscribers = _subscribers.ToArray();

            foreach (var subscriber in subscribers)
            {
                var action = subscriber.Value;
                // With no captured context, a UIThread subscriber runs on the publisher's thread
                // here, whereas Prism throws InvalidOperationException when subscribing with
                // UIThread without one.
                if (subscriber.Key == ThreadOption.UIThread && UIContext != null)
                    UIContext.Post(_ => action(payload), null);
                else
                    action(payload);
            }
        }
    }

    public class PubSubEvent : EventBase
    {
        /// <summary>
        /// keepSubscriberReferenceAlive is ignored and every subscriber is held strongly here,
        /// unlike Prism, which by default keeps only a weak reference to the delegate.
        /// </summary>
        public void Subscribe(Action action, ThreadOption threadOption = ThreadOption.PublisherThread, bool keepSubscriberReferenceAlive = false)
        {
            AddSubscriber(threadOption, _ => action());
        }

        public void Publish() => InternalPublish(null);
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public void Subscribe(Action<TPayload> action, ThreadOption threadOption = ThreadOption.PublisherThread, bool keepSubscriberReferenceAlive = false)
        {
            AddSubscriber(threadOption, payload => action((TPayload)payload));
        }

        public void Publish(TPayload payload) => InternalPublish(payload);
    }
}
