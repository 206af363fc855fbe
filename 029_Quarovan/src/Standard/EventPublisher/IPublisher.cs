/*
 * Declares an event publisher with fourteen PublishEventArgs events. EventType also has
 * SelectionShowChanged and SubSelectionChanged, and neither has an event here.
 */
using System;
using Quarovan.Standard.EventPublisher.Enum;

namespace Quarovan.Standard.EventPublisher
{
    /// <summary>
    /// Definition of an event publisher.
    /// </summary>
    internal interface IPublisher
    {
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
        /// Notify takes an EventType next to the sender and arguments, so a single entry point
        /// serves every kind of event.
        /// </summary>
        void Notify(object sender, PublishEventArgs eventArgs, EventType eventType);

        void RemoveAllSubscriptions();

        int CountAllActiveSubscriptions();

        /// <summary>
        /// Both listener methods take an EventType, a listener object and an array of senders, so
        /// one call binds or unbinds a listener for several senders at once.
        /// </summary>
        void AddListenerForSenders(EventType eventType, object listener, object[] senders);

        void RemoveListenerForSenders(EventType eventType, object listener, object[] senders);

        /// <summary>
        /// Takes another IPublisher as its target.
        /// </summary>
        void TransferBindingsTo(IPublisher publisher);
    }
}
