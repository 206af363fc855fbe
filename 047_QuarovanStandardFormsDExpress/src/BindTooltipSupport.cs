/*
 * Tracks the control whose tooltip is currently open, fed by the show and hide events of
 * ControlBinding instances; other ComponentBinding types are ignored. TearDownToolTipNotification
 * removes exactly the two handlers that SetUpToolTipNotification adds.
 */
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    public static class BindTooltipSupport
    {
        internal static Control ControlWithOpenToolTip { get; private set; }

        internal static void SetUpToolTipNotification(ComponentBinding componentBinding)
        {
            if (componentBinding is ControlBinding controlBinding)
            {
                controlBinding.ToolTipHidden += OnToolTipHidden;
                controlBinding.ToolTipShown += OnToolTipShown;
            }
        }

        internal static void TearDownToolTipNotification(ComponentBinding componentBinding)
        {
            if (componentBinding is ControlBinding controlBinding)
            {
                controlBinding.ToolTipHidden -= OnToolTipHidden;
                controlBinding.ToolTipShown -= OnToolTipShown;
            }
        }

        private static void OnToolTipShown(object sender, ToolTipVisibilityEventArgs e)
        {
            ControlWithOpenToolTip = e.Control;
        }

        private static void OnToolTipHidden(object sender, ToolTipVisibilityEventArgs e)
        {
            // A hide from a different control is ignored, so it cannot clear a tooltip that was
            // shown after it.
            if (ControlWithOpenToolTip == e.Control)
            {
                ControlWithOpenToolTip = null;
            }
        }
    }
}
