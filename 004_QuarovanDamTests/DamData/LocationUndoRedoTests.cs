/*
 * Checks that one action recorded between BeginAction and EndAction on an UndoRedoManager restores
 * a location's traffic load on Undo and sets it again on Redo, with one after-change event
 * published for each step.
 */
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Dam.Tests.DamData
{
    [TestFixture]
    public class LocationUndoRedoTests
    {
        /// <summary>
        /// Edit > Undo and Redo of a location's traffic load changed in its panel (one action);
        /// each tells the panels of the restored value.
        /// </summary>
        [Test]
        public void ChangedTrafficLoadIsUndoneAndRedone()
        {
            var location = new Location("DK010") { TrafficLoad = 12.5 };
            var manager = new UndoRedoManager();
            var heard = 0;
            System.EventHandler<PublishEventArgs> after = (s, e) => { if (s == location && e.Property == nameof(Location.TrafficLoad)) heard++; };
            try
            {
                manager.BeginAction();
                location.TrafficLoad = 20;
                manager.EndAction();
                Assert.IsTrue(manager.CanUndo());
                // Subscribing only after EndAction keeps the edit itself out of the count, so
                // heard counts just the undo and the redo.
                DataEventPublisher.OnAfterChange += after;

                manager.Undo();
                Assert.AreEqual(12.5, location.TrafficLoad);
                Assert.AreEqual(1, heard);
                Assert.IsTrue(manager.CanRedo());

                manager.Redo();
                Assert.AreEqual(20, location.TrafficLoad);
                Assert.AreEqual(2, heard);
            }
            finally
            {
                // The publisher's event is static, so the handler is removed here even when an
                // assertion fails.
                DataEventPublisher.OnAfterChange -= after;
                manager.Dispose();
            }
        }
    }
}
