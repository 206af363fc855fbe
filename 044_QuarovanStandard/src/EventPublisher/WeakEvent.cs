using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Quarovan.Standard.EventPublisher
{
    /// <summary>
    /// A list of event handlers that does not keep their targets alive: a handler whose target
    /// has been collected is dropped. Handlers on compiler-generated targets (lambdas with
    /// captured variables) are held strongly, since nothing else refers to such a target.
    /// A listener can be limited to the events of given senders (see AddSender).
    /// </summary>
    public class WeakEvent<T> where T : class
    {
        /// <summary>
        /// One subscribed handler.
        /// </summary>
        public class EventEntry
        {
            private readonly WeakReference weakTarget;
            private readonly object strongTarget;

            public EventEntry(Delegate handler)
            {
                Method = handler.Method;
                IsStatic = handler.Target == null;
                if (!IsStatic)
                {
                    if (handler.Target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
                    {
                        strongTarget = handler.Target;
                    }
                    else
                    {
                        weakTarget = new WeakReference(handler.Target);
                    }
                }
            }

            public MethodInfo Method { get; }

            public bool IsStatic { get; }

            /// <summary>
            /// When not null, only events raised by one of these senders reach the handler.
            /// </summary>
            public List<object> Senders { get; set; }

            public object Target => strongTarget ?? weakTarget?.Target;

            public bool IsAlive => IsStatic || Target != null;

            public bool Matches(Delegate handler)
            {
                return handler != null && Method == handler.Method && ReferenceEquals(Target, handler.Target);
            }

            public bool Accepts(object sender)
            {
                return Senders == null || Senders.Any(s => ReferenceEquals(s, sender));
            }
        }

        internal readonly List<EventEntry> eventEntries = new List<EventEntry>();

        public int SubscriptionCount
        {
            get
            {
                lock (eventEntries)
                {
                    return eventEntries.Count(e => e.IsAlive);
                }
            }
        }

        public void Add(T handler)
        {
            if (handler == null)
            {
                return;
            }
            lock (eventEntries)
            {
                foreach (var part in ((Delegate)(object)handler).GetInvocationList())
                {
                    eventEntries.Add(new EventEntry(part));
                }
            }
        }

        public void Remove(T handler)
        {
            if (handler == null)
            {
                return;
            }
            lock (eventEntries)
            {
                foreach (var part in ((Delegate)(object)handler).GetInvocationList())
                {
                    // Removes the last matching subscription, as a normal event does.
                    var index = eventEntries.FindLastIndex(e => e.Matches(part));
                    if (index >= 0)
                    {
                        eventEntries.RemoveAt(index);
                    }
                }
                eventEntries.RemoveAll(e => !e.IsAlive);
            }
        }

        public void AddRange(IEnumerable<EventEntry> entries)
        {
            lock (eventEntries)
            {
                eventEntries.AddRange(entries.Where(e => e.IsAlive));
            }
        }

        public void Clear()
        {
            lock (eventEntries)
            {
                eventEntries.Clear();
            }
        }

        /// <summary>
        /// Limits the handlers of the listener to events raised by the given senders.
        /// </summary>
        public void AddSender(object listener, object[] senders)
        {
            lock (eventEntries)
            {
                foreach (var entry in eventEntries.Where(e => ReferenceEquals(e.Target, listener)))
                {
                    entry.Senders = entry.Senders ?? new List<object>();
                    entry.Senders.AddRange(senders);
                }
            }
        }

        /// <summary>
        /// Removes senders from the listener's filter; with none left, it hears all senders again.
        /// </summary>
        public void RemoveSender(object listener, object[] senders)
        {
            lock (eventEntries)
            {
                foreach (var entry in eventEntries.Where(e => ReferenceEquals(e.Target, listener) && e.Senders != null))
                {
                    entry.Senders.RemoveAll(s => senders.Any(r => ReferenceEquals(r, s)));
                    if (entry.Senders.Count == 0)
                    {
                        entry.Senders = null;
                    }
                }
            }
        }

        /// <summary>
        /// Calls the live handlers in the order they were added. Handlers added or removed while
        /// raising take effect from the next raise.
        /// </summary>
        public void Raise(object sender, EventArgs e)
        {
            EventEntry[] entries;
            lock (eventEntries)
            {
                eventEntries.RemoveAll(entry => !entry.IsAlive);
                entries = eventEntries.ToArray();
            }
            foreach (var entry in entries)
            {
                if (!entry.Accepts(sender))
                {
                    continue;
                }
                var target = entry.Target;
                if (!entry.IsStatic && target == null)
                {
                    continue;
                }
                try
                {
                    entry.Method.Invoke(target, new object[] { sender, e });
                }
                catch (TargetInvocationException exception) when (exception.InnerException != null)
                {
                    ExceptionDispatchRethrow(exception.InnerException);
                }
            }
        }

        private static void ExceptionDispatchRethrow(Exception exception)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(exception).Throw();
        }
    }
}
