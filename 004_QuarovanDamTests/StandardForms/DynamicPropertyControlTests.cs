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

        public class Shown
        {
            public string Name { get; set; }
        }
    }
}
