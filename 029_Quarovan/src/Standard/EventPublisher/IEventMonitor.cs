using System;

namespace Quarovan.Standard.EventPublisher
{
    /// <summary>
    /// Definition of a monitor of event subscriptions.
    /// </summary>
    internal interface IEventMonitor<TEventArgs> where TEventArgs : EventArgs
    {
        /// <summary>
        /// Called when a handler subscribes; the returned value tells whether the subscription is
        /// accepted.
        /// </summary>
        bool SubscribingEvent(EventHandler<TEventArgs> incomingSubscription, string eventName);

        /// <summary>
        /// Called when a handler unsubscribes from the named event.
        /// </summary>
        void UnsubscribingEvent(EventHandler<TEventArgs> incomingSubscription, string eventName);
    }
}
