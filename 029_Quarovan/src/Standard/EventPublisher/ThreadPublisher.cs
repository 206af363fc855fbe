/*
 * Routes published events from senders to subscribers held in weak-event lists. There is one list
 * per event kind, plus extra early and late lists for the before-change and after-change kinds.
 * Subscribers attach through the IPublisher event accessors, which choose the list, and Notify
 * uses its EventType argument to pick the list or lists to raise. A separate map from EventType to
 * list serves per-sender listener registration. The remaining methods clear, count or copy all
 * eighteen lists at once, and copying targets another ThreadPublisher instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard.EventPublisher.Attribute;
using Quarovan.Standard.EventPublisher.Enum;

namespace Quarovan.Standard.EventPublisher
{
    public class ThreadPublisher : IPublisher
    {
        /// <summary>
        /// Read only by AddListenerForSenders and RemoveListenerForSenders. It holds no entry for
        /// the early and late lists, so sender registration for AfterChange or BeforeChange reaches
        /// only the default list. SelectionChanged, SelectionShowChanged and SubSelectionChanged
        /// all map to the one selection list.
        /// </summary>
        private readonly Dictionary<EventType, WeakEvent<EventHandler<PublishEventArgs>>> eventTypeLookUp =
            new Dictionary<EventType, WeakEvent<EventHandler<PublishEventArgs>>>();

        /// <summary>
        /// These fields are private and are set only by their initializers in this class, so the
        /// null checks in Notify and GetAllEventHandlersWithSubscriptions always pass.
        /// </summary>
        private WeakEvent<EventHandler<PublishEventArgs>> onActionCompleted = new WeakEvent<EventHandler<PublishEventArgs>>();
        private WeakEvent<EventHandler<PublishEventArgs>> onAfterChange = new WeakEvent<EventHandler<PublishEventArgs>>();
        /// <summary>
        /// In this class, onAfterChangeLate and onBeforeChangeEarly receive handlers from the event
        /// accessors. onAfterChangeEarly and onBeforeChangeLate receive entries only through
        /// TransferBindingsTo.
        /// </summary>
        private WeakEvent<EventHandler<PublishEventArgs>> onAfterChangeEarly = new WeakEvent<EventHandler<PublishEventArgs>>();
        private WeakEvent<EventHandler<PublishEventArgs>> onAfterChangeLate = new WeakEvent<EventHandler<PublishEventArgs>>();
        private WeakEvent<EventHandler<PublishEventArgs>> onAfterObjectChange = new WeakEvent<EventHandler<PublishEventArgs>>();
        private WeakEvent<EventHandler<PublishEventArgs>> onBeforeChange = new WeakEvent<EventHandler<PublishEventArgs>>();
        private WeakEvent<EventHandler<PublishEventArgs>> onBeforeChangeEarly = new WeakEvent<EventHandler<PublishEventArgs>>();
        private WeakEvent<EventHandler<PublishEventArgs>> onBeforeChangeLate = new WeakEvent<EventHandler<PublishEventArgs>>();
        private WeakEvent<EventHandler<PublishEventArgs>> onChanged = new WeakEvent<EventHandler<PublishEventArgs>>();
        private WeakEvent<EventHandler<PublishEventArgs>> onCreated = new WeakEvent<EventHandler<PublishEventArgs>>();
        private WeakEvent<EventHandler<PublishEventArgs>> onDataListModified = new WeakEvent<EventHandler<PublishEventArgs>>();
        private WeakEvent<EventHandler<PublishEventArgs>> onDeleted = new WeakEvent<EventHandler<PublishEventArgs>>();
        private WeakEvent<EventHandler<PublishEventArgs>> onLoaded = new WeakEvent<EventHandler<PublishEventArgs>>();
        private WeakEvent<EventHandler<PublishEventArgs>> onOpenRequest = new WeakEvent<EventHandler<PublishEventArgs>>();
        private WeakEvent<EventHandler<PublishEventArgs>> onRefreshReport = new WeakEvent<EventHandler<PublishEventArgs>>();
        private WeakEvent<EventHandler<PublishEventArgs>> onRefreshView = new WeakEvent<EventHandler<PublishEventArgs>>();
        private WeakEvent<EventHandler<PublishEventArgs>> onRequest = new WeakEvent<EventHandler<PublishEventArgs>>();
        private WeakEvent<EventHandler<PublishEventArgs>> onSelectionChanged = new WeakEvent<EventHandler<PublishEventArgs>>();

        /// <summary>
        /// The map entries point at the same list objects that the events and Notify use, so a
        /// registration through either route lands in one shared list.
        /// </summary>
        public ThreadPublisher()
        {
            eventTypeLookUp[EventType.ActionCompleted] = onActionCompleted;
            eventTypeLookUp[EventType.AfterChange] = onAfterChange;
            eventTypeLookUp[EventType.AfterObjectChange] = onAfterObjectChange;
            eventTypeLookUp[EventType.BeforeChange] = onBeforeChange;
            eventTypeLookUp[EventType.Changed] = onChanged;
            eventTypeLookUp[EventType.Created] = onCreated;
            eventTypeLookUp[EventType.DataListModified] = onDataListModified;
            eventTypeLookUp[EventType.Deleted] = onDeleted;
            eventTypeLookUp[EventType.Loaded] = onLoaded;
            eventTypeLookUp[EventType.OpenRequest] = onOpenRequest;
            eventTypeLookUp[EventType.RefreshReport] = onRefreshReport;
            eventTypeLookUp[EventType.RefreshView] = onRefreshView;
            eventTypeLookUp[EventType.Request] = onRequest;
            eventTypeLookUp[EventType.SelectionChanged] = onSelectionChanged;
            // The three selection variants share one list, matching the combined selection branch
            // in Notify.
            eventTypeLookUp[EventType.SelectionShowChanged] = onSelectionChanged;
            eventTypeLookUp[EventType.SubSelectionChanged] = onSelectionChanged;
        }

        #region implementation IPublisher

        /// <summary>
        /// The plain accessors hand the delegate straight to the matching list; WeakEvent decides
        /// whether a null or duplicate handler is accepted.
        /// </summary>
        public event EventHandler<PublishEventArgs> ActionCompleted
        {
            add { onActionCompleted.Add(value); }
            remove { onActionCompleted.Remove(value); }
        }

        public event EventHandler<PublishEventArgs> AfterChange
        {
            add
            {
                // The list is chosen from the type that declares the handler method, not from the
                // subscriber instance. Because inherit is true, a class whose base carries
                // PublisherPriorityAttribute also counts. Marked types go to the late list, so
                // they run after the default handlers. A null handler fails at value.Method before
                // any list is touched.
                Type declaringType = value.Method.DeclaringType;
                if (declaringType.GetCustomAttributes(typeof(PublisherPriorityAttribute), true).Length > 0)
                {
                    onAfterChangeLate.Add(value);
                }
                else
                {
                    onAfterChange.Add(value);
                }
            }
            remove
            {
                // Placement is not recorded at add time, so removal tries all three lists in turn.
                onAfterChangeEarly.Remove(value);
                onAfterChange.Remove(value);
                onAfterChangeLate.Remove(value);
            }
        }

        public event EventHandler<PublishEventArgs> AfterObjectChange
        {
            add { onAfterObjectChange.Add(value); }
            remove { onAfterObjectChange.Remove(value); }
        }

        public event EventHandler<PublishEventArgs> BeforeChange
        {
            add
            {
                // Uses the same attribute test as AfterChange, but marked types go to the early
                // list. A marked class therefore gets BeforeChange first and AfterChange last.
                Type declaringType = value.Method.DeclaringType;
                if (declaringType.GetCustomAttributes(typeof(PublisherPriorityAttribute), true).Length > 0)
                {
                    onBeforeChangeEarly.Add(value);
                }
                else
                {
                    onBeforeChange.Add(value);
                }
            }
            remove
            {
                // Tries all three lists for the same reason as the AfterChange remover.
                onBeforeChangeEarly.Remove(value);
                onBeforeChange.Remove(value);
                onBeforeChangeLate.Remove(value);
            }
        }

        public event EventHandler<PublishEventArgs> Changed
        {
            add { onChanged.Add(value); }
            remove { onChanged.Remove(value); }
        }

        public event EventHandler<PublishEventArgs> Created
        {
            add { onCreated.Add(value); }
            remove { onCreated.Remove(value); }
        }

        public event EventHandler<PublishEventArgs> DataListModified
        {
            add { onDataListModified.Add(value); }
            remove { onDataListModified.Remove(value); }
        }

        public event EventHandler<PublishEventArgs> Deleted
        {
            add { onDeleted.Add(value); }
            remove { onDeleted.Remove(value); }
        }

        public event EventHandler<PublishEventArgs> Loaded
        {
            add { onLoaded.Add(value); }
            remove { onLoaded.Remove(value); }
        }

        public event EventHandler<PublishEventArgs> OpenRequest
        {
            add { onOpenRequest.Add(value); }
            remove { onOpenRequest.Remove(value); }
        }

        public event EventHandler<PublishEventArgs> RefreshReport
        {
            add { onRefreshReport.Add(value); }
            remove { onRefreshReport.Remove(value); }
        }

        public event EventHandler<PublishEventArgs> RefreshView
        {
            add { onRefreshView.Add(value); }
            remove { onRefreshView.Remove(value); }
        }

        public event EventHandler<PublishEventArgs> Request
        {
            add
            {
                // Only this accessor drops null handlers itself; the other accessors pass the
                // value on unchecked.
                if (value != null)
                {
                    onRequest.Add(value);
                }
            }
            remove { onRequest.Remove(value); }
        }

        public event EventHandler<PublishEventArgs> SelectionChanged
        {
            // A handler attached here is raised for SelectionChanged, SelectionShowChanged and
            // SubSelectionChanged, and Notify passes it no event type to tell them apart.
            add { onSelectionChanged.Add(value); }
            remove { onSelectionChanged.Remove(value); }
        }

        public void Notify(object sender, PublishEventArgs eventArgs, EventType eventType)
        {
            // Each branch returns after raising, so a call raises one kind only. A type that
            // matches no branch raises nothing.
            if (eventType == EventType.Changed)
            {
                if (onChanged != null)
                {
                    // For IDescriptive senders, the args are rebuilt from the property and the
                    // impact the sender reports for it. When GetImpact returns null, the new args
                    // carry Impact.None. Handlers then receive this new instance, built only from
                    // property and impact, rather than the caller's args.
                    if (sender is IDescriptive)
                    {
                        Impact? impact = ((IDescriptive) sender).GetImpact(eventArgs.Property);
                        eventArgs = new PublishEventArgs(eventArgs.Property, impact != null ? (Impact) impact : Impact.None);
                    }
                    onChanged.Raise(sender, eventArgs);
                }
                return;
            }

            if (eventType == EventType.Created)
            {
                if (onCreated != null)
                {
                    onCreated.Raise(sender, eventArgs);
                }
                return;
            }

            if (eventType == EventType.Deleted)
            {
                if (onDeleted != null)
                {
                    onDeleted.Raise(sender, eventArgs);
                }
                return;
            }

            // Raises early, then default, then late; this order is what puts attribute-marked
            // subscribers last.
            if (eventType == EventType.AfterChange)
            {
                if (onAfterChangeEarly != null)
                {
                    onAfterChangeEarly.Raise(sender, eventArgs);
                }
                if (onAfterChange != null)
                {
                    onAfterChange.Raise(sender, eventArgs);
                }
                if (onAfterChangeLate != null)
                {
                    onAfterChangeLate.Raise(sender, eventArgs);
                }
                return;
            }

            // Same three-step order as AfterChange, but marked subscribers sit in the early list
            // here and so run first.
            if (eventType == EventType.BeforeChange)
            {
                if (onBeforeChangeEarly != null)
                {
                    onBeforeChangeEarly.Raise(sender, eventArgs);
                }
                if (onBeforeChange != null)
                {
                    onBeforeChange.Raise(sender, eventArgs);
                }
                if (onBeforeChangeLate != null)
                {
                    onBeforeChangeLate.Raise(sender, eventArgs);
                }
                return;
            }

            if (eventType == EventType.AfterObjectChange)
            {
                if (onAfterObjectChange != null)
                {
                    onAfterObjectChange.Raise(sender, eventArgs);
                }
                return;
            }

            if (eventType == EventType.DataListModified)
            {
                if (onDataListModified != null)
                {
                    onDataListModified.Raise(sender, eventArgs);
                }
                return;
            }

            if (eventType == EventType.RefreshView)
            {
                if (onRefreshView != null)
                {
                    onRefreshView.Raise(sender, eventArgs);
                }
                return;
            }

            if (eventType == EventType.RefreshReport)
            {
                if (onRefreshReport != null)
                {
                    onRefreshReport.Raise(sender, eventArgs);
                }
                return;
            }

            // All three selection types raise the same list with the same args.
            if (eventType == EventType.SelectionChanged
                || eventType == EventType.SubSelectionChanged
                || eventType == EventType.SelectionShowChanged)
            {
                if (onSelectionChanged != null)
                {
                    onSelectionChanged.Raise(sender, eventArgs);
                }
                return;
            }

            if (eventType == EventType.OpenRequest)
            {
                if (onOpenRequest != null)
                {
                    onOpenRequest.Raise(sender, eventArgs);
                }
                return;
            }

            if (eventType == EventType.Request)
            {
                if (onRequest != null)
                {
                    onRequest.Raise(sender, eventArgs);
                }
                return;
            }

            if (eventType == EventType.Loaded)
            {
                if (onLoaded != null)
                {
                    onLoaded.Raise(sender, eventArgs);
                }
                return;
            }

            // ActionCompleted is the last case checked, and a type matched by none of the branches
            // above is dropped here.
            if (eventType == EventType.ActionCompleted && onActionCompleted != null)
                onActionCompleted.Raise(sender, eventArgs);
        }

        public void RemoveAllSubscriptions()
        {
            // Clears all eighteen lists, including the early and late ones that the lookup map
            // does not reach.
            onAfterChange.Clear();
            onBeforeChange.Clear();
            onAfterChangeEarly.Clear();
            onBeforeChangeEarly.Clear();
            onAfterChangeLate.Clear();
            onBeforeChangeLate.Clear();
            onAfterObjectChange.Clear();
            onChanged.Clear();
            onCreated.Clear();
            onDataListModified.Clear();
            onDeleted.Clear();
            onRefreshView.Clear();
            onSelectionChanged.Clear();
            onOpenRequest.Clear();
            onLoaded.Clear();
            onActionCompleted.Clear();
            onRequest.Clear();
            onRefreshReport.Clear();
        }

        public int CountAllActiveSubscriptions()
        {
            // Sums SubscriptionCount over every list yielded, empty ones included. What counts as
            // a subscription, such as whether collected targets are included, is decided by
            // WeakEvent.
            IEnumerable<WeakEvent<EventHandler<PublishEventArgs>>> allEventHandlersWithSubscriptions = GetAllEventHandlersWithSubscriptions();

            return allEventHandlersWithSubscriptions.Select(eventhandler => eventhandler.SubscriptionCount).Sum();
        }

        public void AddListenerForSenders(EventType eventType, object listener, object[] senders)
        {
            // Goes through the lookup map, so an event type without an entry throws
            // KeyNotFoundException. For AfterChange or BeforeChange, the registration applies to
            // the default list only.
            eventTypeLookUp[eventType].AddSender(listener, senders);
        }

        public void RemoveListenerForSenders(EventType eventType, object listener, object[] senders)
        {
            // The three selection types resolve to one list, so removing under any of them affects
            // registrations made under the others.
            eventTypeLookUp[eventType].RemoveSender(listener, senders);
        }

        public void TransferBindingsTo(IPublisher publisher)
        {
            // Appends this publisher's entries in every list, early and late included, to the
            // matching list of the target, which keeps the priority placement. A target that is
            // not a ThreadPublisher, or is this same instance, leaves everything unchanged.
            // Nothing here clears this publisher's own lists.
            var threadPublisher = publisher as ThreadPublisher;
            if (threadPublisher != null && this != publisher)
            {
                threadPublisher.onAfterChange.AddRange(onAfterChange.eventEntries);
                threadPublisher.onBeforeChange.AddRange(onBeforeChange.eventEntries);
                threadPublisher.onAfterChangeEarly.AddRange(onAfterChangeEarly.eventEntries);
                threadPublisher.onBeforeChangeEarly.AddRange(onBeforeChangeEarly.eventEntries);
                threadPublisher.onAfterChangeLate.AddRange(onAfterChangeLate.eventEntries);
                threadPublisher.onBeforeChangeLate.AddRange(onBeforeChangeLate.eventEntries);
                threadPublisher.onAfterObjectChange.AddRange(onAfterObjectChange.eventEntries);
                threadPublisher.onChanged.AddRange(onChanged.eventEntries);
                threadPublisher.onCreated.AddRange(onCreated.eventEntries);
                threadPublisher.onDataListModified.AddRange(onDataListModified.eventEntries);
                threadPublisher.onDeleted.AddRange(onDeleted.eventEntries);
                threadPublisher.onRefreshView.AddRange(onRefreshView.eventEntries);
                threadPublisher.onSelectionChanged.AddRange(onSelectionChanged.eventEntries);
                threadPublisher.onOpenRequest.AddRange(onOpenRequest.eventEntries);
                threadPublisher.onLoaded.AddRange(onLoaded.eventEntries);
                threadPublisher.onActionCompleted.AddRange(onActionCompleted.eventEntries);
                threadPublisher.onRequest.AddRange(onRequest.eventEntries);
                threadPublisher.onRefreshReport.AddRange(onRefreshReport.eventEntries);
            }
        }

        /// <summary>
        /// Lazy iterator over the lists in a fixed order that filters only on null, not on
        /// subscription count. Each call to CountAllActiveSubscriptions walks it afresh.
        /// </summary>
        private IEnumerable<WeakEvent<EventHandler<PublishEventArgs>>> GetAllEventHandlersWithSubscriptions()
        {
            if (onAfterChange != null)
            {
                yield return onAfterChange;
            }
            if (onBeforeChange != null)
            {
                yield return onBeforeChange;
            }
            if (onAfterChangeEarly != null)
            {
                yield return onAfterChangeEarly;
            }
            if (onBeforeChangeEarly != null)
            {
                yield return onBeforeChangeEarly;
            }
            if (onAfterChangeLate != null)
            {
                yield return onAfterChangeLate;
            }
            if (onBeforeChangeLate != null)
            {
                yield return onBeforeChangeLate;
            }
            if (onAfterObjectChange != null)
            {
                yield return onAfterObjectChange;
            }
            if (onChanged != null)
            {
                yield return onChanged;
            }
            if (onCreated != null)
            {
                yield return onCreated;
            }
            if (onDataListModified != null)
            {
                yield return onDataListModified;
            }
            if (onDeleted != null)
            {
                yield return onDeleted;
            }
            if (onRefreshView != null)
            {
                yield return onRefreshView;
            }
            if (onSelectionChanged != null)
            {
                yield return onSelectionChanged;
            }
            if (onOpenRequest != null)
            {
                yield return onOpenRequest;
            }
            if (onLoaded != null)
            {
                yield return onLoaded;
            }
            if (onActionCompleted != null)
            {
                yield return onActionCompleted;
            }
            if (onRequest != null)
            {
                yield return onRequest;
            }
            if (onRefreshReport != null)
            {
                yield return onRefreshReport;
            }
        }

        #endregion
    }
}
