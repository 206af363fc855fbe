using System;
namespace Quarovan.Standard.EventPublisher;

/// <summary>
/// An implementation can veto or redirect subscriptions made through an IPublisher.
/// </summary>
public interface IEventMonitor<TEventArgs>
    where TEventArgs : EventArgs
{
    /// <summary>
    /// Gets called from Subscribe in the IPublisher and informs the EventMonitor
    /// that an event has been subscribed. Can be used to collect subscribe information
    /// from other objects not allowed to send these messages to the monitor to prevent
    /// circulair relations in the subscriptions, or to redirect subscription messages
    /// to objects which sould be informed, but who do not sibscribe themselves.
    /// When this method returns false, the subscription will be cancelled.
    /// </summary>
    /// <param name="incomingSubscription"></param>
    /// <param name="eventName"></param>
    /// <returns>True when subscription must be saved. False when not.</returns>
    bool SubscribingEvent(EventHandler<TEventArgs> incomingSubscription, string eventName);

    /// <summary>
    /// Gets called from Unsubscribe in the IPublisher and gets the handler. Can be used
    /// to collect unsubscribe information.
    /// </summary>
    /// <param name="incomingSubscription"></param>
    /// <param name="eventName"></param>
    void UnsubscribingEvent(EventHandler<TEventArgs> incomingSubscription, string eventName);
}
