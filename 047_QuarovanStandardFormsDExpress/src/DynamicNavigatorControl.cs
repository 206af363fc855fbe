using Quarovan.Standard.EventPublisher;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// The navigator panel: plug-ins register a navigator control per type of object; the one for
    /// the selected object's type comes to the front.
    /// </summary>
    public class DynamicNavigatorControl : DynamicResourcesControl
    {
        public DynamicNavigatorControl()
        {
            Name = "DynamicNavigatorControl";
            DataEventPublisher.OnSelectionChanged += DataEventPublisher_OnSelectionChanged;
        }

        private void DataEventPublisher_OnSelectionChanged(object sender, PublishEventArgs e)
        {
            var navigator = sender == null ? null : GetResource(sender.GetType());
            navigator?.BringToFront();
        }

        protected override void Dispose(bool disposing)
        {
            DataEventPublisher.OnSelectionChanged -= DataEventPublisher_OnSelectionChanged;
            base.Dispose(disposing);
        }
    }
}
