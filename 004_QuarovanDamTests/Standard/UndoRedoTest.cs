/*
 * Tests of UndoRedoManager, which records the before/after changes ObservedItem publishes. Changes
 * between BeginAction and EndAction form one undo step. Each test makes its own manager and
 * disposes it in finally.
 */
using NUnit.Framework;
using Quarovan.Standard;

namespace Quarovan.Dam.Tests.Standard
{
    [TestFixture]
    public class UndoRedoTest
    {
        [Test]
        public void UndoRestoresAndRedoReappliesOneAction()
        {
            // Value 1 is set before the manager exists, so it is the baseline the undo returns to.
            var item = new ObservedItem { Value = 1 };
            var manager = new UndoRedoManager();
            try
            {
                manager.BeginAction();
                item.Value = 2;
                item.Value = 3; // same action: only the state before the action (1) is kept
                manager.EndAction();
                // EndAction closes the step, after which it can be undone.
                Assert.IsTrue(manager.CanUndo());

                manager.Undo();
                Assert.AreEqual(1.0, item.Value);
                Assert.IsTrue(manager.CanRedo());

                manager.Redo();
                Assert.AreEqual(3.0, item.Value);
            }
            finally
            {
                manager.Dispose();
            }
        }

        [Test]
        public void ChangeAfterAnUndoOutsideAnActionIsKeptAndCanBeUndone()
        {
            var item = new ObservedItem { Value = 1 };
            var manager = new UndoRedoManager();
            try
            {
                manager.BeginAction();
                item.Value = 2;
                manager.EndAction();
                // After undo, item.Value is 1 again and the step of 1 to 2 can be redone.
                manager.Undo();

                // No action is open: the change joins the last action's cluster.
                item.Value = 5;
                Assert.AreEqual(5.0, item.Value);

                // The 5 joined the undone action's cluster, so one undo goes back to 1, not to 2.
                manager.Undo();
                Assert.AreEqual(1.0, item.Value);
            }
            finally
            {
                manager.Dispose();
            }
        }
    }
}
