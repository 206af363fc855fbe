using System;
using Quarovan.Standard.EventPublisher.Enum;

namespace Quarovan.Standard.EventPublisher;

/// <summary>
/// Interface for all publishers.
/// Using this interface or sub interface notaions, a class can define
///  a publishable notation. A class using the <code>IPublisher</code>
///  interface MUST implement the publisher selective subscription
///  behavior.
/// </summary>
public interface IPublisher
{
    /// <summary>
    /// Each event here has a matching EventType member that Notify takes to choose which event to
    /// raise.
    /// </summary>
    event EventHandler<PublishEventArgs> ActionCompleted;

    event EventHandler<PublishEventArgs> AfterChange;

    event EventHandler<PublishEventArgs> AfterObjectChange;

    event EventHandler<PublishEventArgs> BeforeChange;

    event EventHandler<PublishEventArgs> Changed;

    event EventHandler<PublishEventArgs> Created;

    event EventHandler<PublishEventArgs> DataListModified;

    event EventHandler<PublishEventArgs> Deleted;

    event EventHandler<PublishEventArgs> Loaded;

    event EventHandler<PublishEventArgs> OpenRequest;

    event EventHandler<PublishEventArgs> RefreshReport;

    event EventHandler<PublishEventArgs> RefreshView;

    event EventHandler<PublishEventArgs> Request;

    event EventHandler<PublishEventArgs> SelectionChanged;

    /// <summary>
    /// The eventType selects which of the events above is raised for the sender.
    /// </summary>
    void Notify(object sender, PublishEventArgs eventArgs, EventType eventType);

    /// <summary>
    /// Removes all subscriptions.
    /// </summary>
    void RemoveAllSubscriptions();

    /// <summary>
    /// Count all subscriptions active at the moment
    /// </summary>
    int CountAllActiveSubscriptions();

    /// <summary>
    /// Listen only to given list of senders for the provided eventType.
    /// </summary>
    /// <param name="eventType">The event type for which to listen</param>
    /// <param name="listener">The object which listens</param>
    /// <param name="senders">The object instances for which to listen</param>
    void AddListenerForSenders(EventType eventType, object listener, object[] senders);

    /// <summary>
    /// This reverses AddListenerForSenders for the same event type, listener and senders.
    /// </summary>
    void RemoveListenerForSenders(EventType eventType, object listener, object[] senders);

    /// <summary>
    /// This moves the current subscriptions onto another publisher, for example when one project
    /// object replaces another.
    /// </summary>
    void TransferBindingsTo(IPublisher publisher);
}
