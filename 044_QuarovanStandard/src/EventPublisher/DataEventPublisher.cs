using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Quarovan.Standard.EventPublisher.Enum;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.EventPublisher
{
    /// <summary>
    /// The central point through which data objects announce changes and views listen to them.
    /// Events go to the publisher of the current thread when one is set (see ThreadPublisher),
    /// otherwise to the default publisher. While IsDataEventPublishStopped is true nothing is
    /// published.
    /// </summary>
    public static class DataEventPublisher
    {
        private static readonly PermanentPublisher defaultPublisher = new PermanentPublisher();

        [ThreadStatic]
        private static IPublisher threadPublisher;

        /// <summary>
        /// Per thread, as the thread publisher: a thread that stops publishing (a background
        /// validation, an import) neither silences nor, restoring its own state, stops the others.
        /// </summary>
        [ThreadStatic]
        private static bool isDataEventPublishStopped;

        /// <summary>
        /// The events held back on this thread by SuspendThenInvokeAndResumeDataPublishing (null
        /// when none is running), published when it resumes.
        /// </summary>
        [ThreadStatic]
        private static List<DataEvent> heldEvents;

        /// <summary>
        /// The publisher of the calling thread; null (when not set) means the default publisher.
        /// </summary>
        public static IPublisher ThreadPublisher
        {
            get { return threadPublisher; }
            set { threadPublisher = value; }
        }

        /// <summary>
        /// The default publisher, whose subscriptions last for the whole session.
        /// </summary>
        public static PermanentPublisher PermanentPublisher => defaultPublisher;

        /// <summary>
        /// The publisher events currently go to.
        /// </summary>
        public static IPublisher ProjectPublisher => threadPublisher ?? defaultPublisher;

        /// <summary>
        /// When true, no event is published.
        /// </summary>
        public static bool IsDataEventPublishStopped
        {
            get { return isDataEventPublishStopped; }
            set { isDataEventPublishStopped = value; }
        }

        /// <summary>
        /// Set before a series of object changes that ends with AfterMultipleObjectChange.
        /// </summary>
        public static bool AfterMultipleObjectChangeWillCome { get; set; }

        #region Subscriptions

        public static event EventHandler<PublishEventArgs> OnActionCompleted
        {
            add { ProjectPublisher.ActionCompleted += value; }
            remove { ProjectPublisher.ActionCompleted -= value; }
        }

        public static event EventHandler<PublishEventArgs> OnAfterChange
        {
            add { ProjectPublisher.AfterChange += value; }
            remove { ProjectPublisher.AfterChange -= value; }
        }

        public static event EventHandler<PublishEventArgs> OnAfterObjectChange
        {
            add { ProjectPublisher.AfterObjectChange += value; }
            remove { ProjectPublisher.AfterObjectChange -= value; }
        }

        public static event EventHandler<PublishEventArgs> OnBeforeChange
        {
            add { ProjectPublisher.BeforeChange += value; }
            remove { ProjectPublisher.BeforeChange -= value; }
        }

        public static event EventHandler<PublishEventArgs> OnChanged
        {
            add { ProjectPublisher.Changed += value; }
            remove { ProjectPublisher.Changed -= value; }
        }

        public static event EventHandler<PublishEventArgs> OnCreated
        {
            add { ProjectPublisher.Created += value; }
            remove { ProjectPublisher.Created -= value; }
        }

        public static event EventHandler<PublishEventArgs> OnDataListModified
        {
            add { ProjectPublisher.DataListModified += value; }
            remove { ProjectPublisher.DataListModified -= value; }
        }

        public static event EventHandler<PublishEventArgs> OnDeleted
        {
            add { ProjectPublisher.Deleted += value; }
            remove { ProjectPublisher.Deleted -= value; }
        }

        public static event EventHandler<PublishEventArgs> OnLoaded
        {
            add { ProjectPublisher.Loaded += value; }
            remove { ProjectPublisher.Loaded -= value; }
        }

        public static event EventHandler<PublishEventArgs> OnOpenRequest
        {
            add { ProjectPublisher.OpenRequest += value; }
            remove { ProjectPublisher.OpenRequest -= value; }
        }

        public static event EventHandler<PublishEventArgs> OnRefreshReport
        {
            add { ProjectPublisher.RefreshReport += value; }
            remove { ProjectPublisher.RefreshReport -= value; }
        }

        public static event EventHandler<PublishEventArgs> OnRefreshView
        {
            add { ProjectPublisher.RefreshView += value; }
            remove { ProjectPublisher.RefreshView -= value; }
        }

        public static event EventHandler<PublishEventArgs> OnRequest
        {
            add { ProjectPublisher.Request += value; }
            remove { ProjectPublisher.Request -= value; }
        }

        public static event EventHandler<PublishEventArgs> OnSelectionChanged
        {
            add { ProjectPublisher.SelectionChanged += value; }
            remove { ProjectPublisher.SelectionChanged -= value; }
        }

        /// <summary>
        /// Limits the listener's handlers of the given event kind to events of these senders.
        /// </summary>
        public static void AddListenerForSenders(EventType eventType, object listener, params object[] senders)
        {
            ProjectPublisher.AddListenerForSenders(eventType, listener, senders);
        }

        public static void RemoveListenerForSenders(EventType eventType, object listener, params object[] senders)
        {
            ProjectPublisher.RemoveListenerForSenders(eventType, listener, senders);
        }

        /// <summary>
        /// Moves the subscriptions made on the thread publisher to the default publisher and
        /// lets the thread publish to the default publisher again.
        /// </summary>
        public static void TransferBindingsToDefaultPublisher()
        {
            if (threadPublisher != null && threadPublisher != defaultPublisher)
            {
                threadPublisher.TransferBindingsTo(defaultPublisher);
            }
            threadPublisher = null;
        }

        #endregion

        #region Publishing

        /// <summary>
        /// Builds the event that publishing would send, without sending it.
        /// </summary>
        public static DataEvent CreateEvent(object sender, EventType eventType, params string[] properties)
        {
            return new DataEvent(sender, eventType, PropertyArgs(properties));
        }

        private static void Notify(object sender, PublishEventArgs args, EventType eventType)
        {
            if (!isDataEventPublishStopped)
            {
                ProjectPublisher.Notify(sender, args, eventType);
            }
            else if (heldEvents != null && eventType != EventType.BeforeChange)
            {
                heldEvents.Add(new DataEvent(sender, eventType, args));
            }
        }

        /// <summary>
        /// Arguments naming the properties (Properties, and the first one as Property); none
        /// means the whole object.
        /// </summary>
        private static PublishEventArgs PropertyArgs(string[] properties)
        {
            return new PublishEventArgs(properties ?? new string[0]);
        }

        /// <summary>
        /// Announces that the given properties of sender (all of them when none is given) are
        /// about to change. The undo manager saves their state on this event.
        /// </summary>
        public static void BeforeChange(object sender, params string[] properties)
        {
            Notify(sender, PropertyArgs(properties), EventType.BeforeChange);
        }

        public static void BeforeChange(object sender, object[] properties)
        {
            Notify(sender, new PublishEventArgs(properties), EventType.BeforeChange);
        }

        public static void BeforeChange<T>(T sender, Expression<Func<T, object>> expression)
        {
            BeforeChange(sender, StaticReflection.GetMemberName(sender, expression));
        }

        /// <summary>
        /// Announces that the given properties of sender (all of them when none is given) have
        /// changed.
        /// </summary>
        public static void AfterChange(object sender, params string[] properties)
        {
            Notify(sender, PropertyArgs(properties), EventType.AfterChange);
        }

        public static void AfterChange(object sender, object[] properties)
        {
            Notify(sender, new PublishEventArgs(properties), EventType.AfterChange);
        }

        public static void AfterChange<T>(T sender, Expression<Func<T, object>> expression)
        {
            AfterChange(sender, StaticReflection.GetMemberName(sender, expression));
        }

        public static void AfterObjectChange(object sender)
        {
            Notify(sender, new PublishEventArgs(), EventType.AfterObjectChange);
        }

        /// <summary>
        /// Ends a series of object changes announced with AfterMultipleObjectChangeWillCome.
        /// </summary>
        public static void AfterMultipleObjectChange(object sender)
        {
            AfterMultipleObjectChangeWillCome = false;
            AfterObjectChange(sender);
        }

        public static void Changed(object sender)
        {
            Notify(sender, new PublishEventArgs(), EventType.Changed);
        }

        /// <summary>
        /// Announces a change with the objects concerned in the arguments.
        /// </summary>
        public static void Changed(object sender, params object[] objects)
        {
            Notify(sender, new PublishEventArgs(objects), EventType.Changed);
        }

        public static void Create(object created)
        {
            Notify(created, new PublishEventArgs(), EventType.Created);
        }

        public static void Delete(object deleted)
        {
            Notify(deleted, new PublishEventArgs(), EventType.Deleted);
        }

        public static void Loaded(object loaded)
        {
            Notify(loaded, new PublishEventArgs(), EventType.Loaded);
        }

        /// <summary>
        /// Announces that the list (the sender) was modified.
        /// </summary>
        public static void DataListModified(object list)
        {
            Notify(list, new PublishEventArgs(), EventType.DataListModified);
        }

        public static void DataListModified(object list, string property)
        {
            Notify(list, new PublishEventArgs(property), EventType.DataListModified);
        }

        public static void DataListModified(object list, params object[] objects)
        {
            Notify(list, new PublishEventArgs(objects), EventType.DataListModified);
        }

        /// <summary>
        /// Announces the items added, inserted or deleted; the arguments are a DataListModifiedArgs
        /// with the action, whose Objects are the items.
        /// </summary>
        public static void DataListModified(object list, ListModifyAction action, params object[] items)
        {
            Notify(list, new DataListModifiedArgs(action, items), EventType.DataListModified);
        }

        /// <summary>
        /// Announces that the selection changed to the given object (the sender; null when
        /// nothing is selected).
        /// </summary>
        public static void SelectionChanged(object selection)
        {
            Notify(selection, new SelectionEventArgs(), EventType.SelectionChanged);
        }

        public static void SelectionChanged(object selection, PropertyEditorReactionType reactionType)
        {
            Notify(selection, new SelectionEventArgs(reactionType), EventType.SelectionChanged);
        }

        public static void SelectionChanged(object selection, SelectionEventArgs e)
        {
            Notify(selection, e ?? new SelectionEventArgs(), EventType.SelectionChanged);
        }

        public static void DoRefreshView(object sender = null, PublishEventArgs e = null)
        {
            Notify(sender, e ?? new PublishEventArgs(), EventType.RefreshView);
        }

        public static void Refresh(object sender)
        {
            DoRefreshView(sender);
        }

        public static void ActionCompleted()
        {
            Notify(null, new PublishEventArgs(), EventType.ActionCompleted);
        }

        /// <summary>
        /// Sends a request on a topic; the handlers read the topic from the arguments.
        /// </summary>
        public static void Request(string topic, object sender, PublishEventArgs e)
        {
            Notify(sender, new PublishEventArgs(e?.Objects ?? new object[0], topic), EventType.Request);
        }

        #endregion

        #region Setting values

        /// <summary>
        /// Sets the field and announces the change: BeforeChange before and AfterChange after.
        /// Nothing is announced when the value stays the same.
        /// </summary>
        public static void SetValueAndNotifyChange<TClass, TVariable>(TClass instance, ref TVariable variable, TVariable value,
            string memberName, bool sendBeforeChangeEvent = true, bool sendAfterChangeEvent = true)
        {
            if (EqualityComparer<TVariable>.Default.Equals(variable, value))
            {
                return;
            }
            if (sendBeforeChangeEvent)
            {
                BeforeChange(instance, memberName);
            }
            variable = value;
            if (sendAfterChangeEvent)
            {
                AfterChange(instance, memberName);
            }
        }

        /// <summary>
        /// Sets an out field and announces the change. The old value cannot be read here, so
        /// the change is always announced; forceAfterChangeEvent sends AfterChange even when
        /// sendAfterChangeEvent is false.
        /// </summary>
        public static void SetValueAndNotifyChange<TClass, TVariable>(TClass instance, out TVariable variable, TVariable value,
            string memberName, bool sendBeforeChangeEvent, bool sendAfterChangeEvent, bool forceAfterChangeEvent)
        {
            if (sendBeforeChangeEvent)
            {
                BeforeChange(instance, memberName);
            }
            variable = value;
            if (sendAfterChangeEvent || forceAfterChangeEvent)
            {
                AfterChange(instance, memberName);
            }
        }

        public static void SetAndNotify<TClass, TVariable>(TClass instance, out TVariable variable, TVariable value,
            Expression<Func<TClass, object>> expression)
        {
            SetValueAndNotifyChange(instance, out variable, value, StaticReflection.GetMemberName(instance, expression), true, true, false);
        }

        #endregion

        #region Invoking

        /// <summary>
        /// Runs the action with publishing stopped, and restores the former state afterwards.
        /// </summary>
        public static void InvokeWithoutPublishingEvents(Action action)
        {
            var wasStopped = isDataEventPublishStopped;
            var held = heldEvents;
            isDataEventPublishStopped = true;
            heldEvents = null;
            try
            {
                action();
            }
            finally
            {
                isDataEventPublishStopped = wasStopped;
                heldEvents = held;
            }
        }

        /// <summary>
        /// Suspends publishing, runs the action and resumes publishing: the events the action
        /// raised (but BeforeChange, which comes too late after the change) are then published,
        /// each once. Events raised inside InvokeWithoutPublishingEvents stay unpublished.
        /// </summary>
        public static void SuspendThenInvokeAndResumeDataPublishing(Action action)
        {
            var outer = heldEvents;
            var held = new List<DataEvent>();
            heldEvents = held;
            try
            {
                var wasStopped = isDataEventPublishStopped;
                isDataEventPublishStopped = true;
                try
                {
                    action();
                }
                finally
                {
                    isDataEventPublishStopped = wasStopped;
                }
            }
            finally
            {
                heldEvents = outer;
            }
            if (outer != null)
            {
                outer.AddRange(held);
                return;
            }
            var published = new List<DataEvent>();
            foreach (var dataEvent in held)
            {
                if (!published.Any(e => IsSameEvent(e, dataEvent)))
                {
                    published.Add(dataEvent);
                    Notify(dataEvent.Sender, dataEvent.Arguments, dataEvent.EventType);
                }
            }
        }

        private static bool IsSameEvent(DataEvent first, DataEvent second)
        {
            return first.Sender == second.Sender && first.EventType == second.EventType &&
                   first.Arguments.GetType() == second.Arguments.GetType() &&
                   (first.Arguments.Properties ?? new string[0]).SequenceEqual(second.Arguments.Properties ?? new string[0]) &&
                   (first.Arguments.Objects ?? new object[0]).SequenceEqual(second.Arguments.Objects ?? new object[0]);
        }

        /// <summary>
        /// Runs the action with publishing on, also inside InvokeWithoutPublishingEvents.
        /// </summary>
        public static void InvokeAndPublish(Action action)
        {
            var wasStopped = isDataEventPublishStopped;
            isDataEventPublishStopped = false;
            try
            {
                action();
            }
            finally
            {
                isDataEventPublishStopped = wasStopped;
            }
        }

        #endregion
    }
}
