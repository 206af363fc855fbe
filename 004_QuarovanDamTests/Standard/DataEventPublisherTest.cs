/*
 * Tests of the static DataEventPublisher, whose change events, suppression scope and per-sender
 * listeners are shared by every object that publishes. Each test subscribes its handlers and
 * removes them in a finally block, so nothing outlives the test. Handlers check the sender, so
 * changes from other objects that publish during the run are ignored. The test data are
 * ObservedItem and the private NamedItem, whose setters call BeforeChange, assign, then call
 * AfterChange.
 */
using System.Collections.Generic;
using NUnit.Framework;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Dam.Tests.Standard
{
    [TestFixture]
    public class DataEventPublisherTest
    {
        [Test]
        public void ChangeIsAnnouncedBeforeAndAfter()
        {
            var item = new ObservedItem { Name = "a" };
            var seen = new List<string>();
            // The handler reads item.Value when it is called, so the recorded text shows whether
            // the publisher fired before or after the assignment.
            System.EventHandler<PublishEventArgs> before = (s, e) => { if (s == item) seen.Add("before " + e.Property + " " + item.Value); };
            System.EventHandler<PublishEventArgs> after = (s, e) => { if (s == item) seen.Add("after " + e.Property + " " + item.Value); };
            DataEventPublisher.OnBeforeChange += before;
            DataEventPublisher.OnAfterChange += after;
            try
            {
                item.Value = 3;
            }
            finally
            {
                // Removing the handlers in finally keeps them off the static events even if the
                // assignment throws.
                DataEventPublisher.OnBeforeChange -= before;
                DataEventPublisher.OnAfterChange -= after;
            }

            // BeforeChange sees the old value 0, AfterChange the new value 3.
            Assert.AreEqual(new[] { "before Value 0", "after Value 3" }, seen);
        }

        [Test]
        public void InvokeWithoutPublishingEventsSuppressesEventsAndRestoresPublishing()
        {
            var item = new ObservedItem();
            int count = 0;
            System.EventHandler<PublishEventArgs> after = (s, e) => { if (s == item) count++; };
            DataEventPublisher.OnAfterChange += after;
            try
            {
                // Changes 1 and 3 inside this block are expected to raise no AfterChange. The
                // nested InvokeAndPublish change of 2 is expected to be heard.
                DataEventPublisher.InvokeWithoutPublishingEvents(() =>
                {
                    item.Value = 1;
                    // InvokeAndPublish publishes even inside the suppressed block.
                    DataEventPublisher.InvokeAndPublish(() => item.Value = 2);
                    item.Value = 3;
                });
                // Suppression must end with the block: if the flag stayed set, the change to 4
                // would go unheard and the count would be 1.
                Assert.IsFalse(DataEventPublisher.IsDataEventPublishStopped);
                item.Value = 4;
            }
            finally
            {
                DataEventPublisher.OnAfterChange -= after;
            }

            // Only the InvokeAndPublish change (2) and the change after the block (4) are heard.
            Assert.AreEqual(2, count);
            // Suppression silences only the events: the assignment of 4 still took effect.
            Assert.AreEqual(4, item.Value);
        }

        [Test]
        public void ListenerForSendersHearsOnlyThoseSenders()
        {
            var listener = new Listener();
            var heard = new ObservedItem();
            var other = new ObservedItem();
            DataEventPublisher.OnAfterChange += listener.OnAfterChange;
            try
            {
                // The listener's handler is already on OnAfterChange, yet the assertion below
                // allows only heard, though other also publishes an AfterChange.
                DataEventPublisher.AddListenerForSenders(Quarovan.Standard.EventPublisher.Enum.EventType.AfterChange, listener, heard);
                heard.Value = 1;
                other.Value = 1;
            }
            finally
            {
                DataEventPublisher.OnAfterChange -= listener.OnAfterChange;
            }

            Assert.AreEqual(new object[] { heard }, listener.Senders);
        }

        /// <summary>
        /// The timeout fails the test instead of letting it run longer than 10 s.
        /// </summary>
        [Test, Timeout(10000)]
        public void NameChangedToATakenNameWithALeadingZeroInARegisteredListGetsTheNextNumber()
        {
            var first = new NamedItem { Name = "Beam (01)" };
            var second = new NamedItem { Name = "Beam" };
            // Registering the list ties both names to the provider, which reacts to the Name
            // change that NamedItem publishes.
            UniqueNameProvider.Register(new List<NamedItem> { first, second });

            // "Beam (01)" is taken by first, whose number 01 counts as 1; the next number 2 is
            // written without a leading zero, giving "Beam (2)" while first keeps its name.
            second.Name = "Beam (01)";

            Assert.AreEqual("Beam (01)", first.Name);
            Assert.AreEqual("Beam (2)", second.Name);
        }

        /// <summary>
        /// NamedItem announces each Name assignment before and after it is stored, as the provider
        /// needs to see the rename.
        /// </summary>
        private class NamedItem : IName
        {
            private string name;

            public string Name
            {
                get { return name; }
                set
                {
                    DataEventPublisher.BeforeChange(this, "Name");
                    name = value;
                    DataEventPublisher.AfterChange(this, "Name");
                }
            }
        }

        /// <summary>
        /// Listener records every sender its handler receives, in the order received.
        /// </summary>
        private class Listener
        {
            public List<object> Senders { get; } = new List<object>();

            public void OnAfterChange(object sender, PublishEventArgs e)
            {
                Senders.Add(sender);
            }
        }
    }
}
