using NUnit.Framework;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.EventPublisher.Enum;
using Quarovan.Standard.Forms.DExpress;

namespace Quarovan.Dam.Tests.StandardForms
{
    [TestFixture]
    public class DynamicPropertyControlTests
    {
        /// <summary>
        /// A selection published with reaction None is only announced: the property panel keeps
        /// the object it shows (a selected location job stays when its location is announced).
        /// </summary>
        [Test]
        public void SelectionWithReactionNoneKeepsTheShownObject()
        {
            var shown = new Shown { Name = "location job" };
            using (var control = new DynamicPropertyControl())
            {
                DataEventPublisher.SelectionChanged(shown, PropertyEditorReactionType.Synced);
                DataEventPublisher.SelectionChanged(new Shown { Name = "location" }, PropertyEditorReactionType.None);

                Assert.AreSame(shown, control.SelectedObject);
            }
        }

        /// <summary>
        /// An object of a type without pages of its own is shown in the plain property grid; one of
        /// the same type selected next takes its place there, and an edit goes to that one only (a
        /// location's scenario row showed and edited the scenario shown before).
        /// </summary>
        [Test]
        public void SelectingAnotherObjectOfTheSameTypeShowsAndEditsThatOneOnly()
        {
            var first = new Shown { Name = "DK020" };
            var second = new Shown { Name = "DK010" };
            using (var control = new DynamicPropertyControl())
            {
                DataEventPublisher.SelectionChanged(first, PropertyEditorReactionType.Synced);
                DataEventPublisher.SelectionChanged(second, PropertyEditorReactionType.Synced);

                var grid = (GeoPropertyGrid)control.DefaultPropertyGrid;
                CollectionAssert.AreEqual(new[] { second }, grid.SelectedObjects);
                grid.SetCellValue(grid.GetRowByFieldName("Name"), 0, "edited");
                Assert.AreEqual("edited", second.Name);
                Assert.AreEqual("DK020", first.Name);
            }
        }

        public class Shown
        {
            public string Name { get; set; }
        }
    }
}
