/*
 * Shows and hides one panel of a split container while taking its sibling panel into account. When
 * both panels would end up hidden, the whole container is hidden instead and marked in a static
 * weak table shared by all bindings. The next call on either panel then sees the sibling as hidden
 * too.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress
{
    public class SplitGroupPanelBinding : ComponentBinding
    {
        private readonly SplitGroupPanel panel;
        private readonly SplitContainerControl control;
        private bool isPanel1;
        /// <summary>
        /// Weak keys let a marked container still be garbage-collected; the stored object only
        /// marks presence.
        /// </summary>
        private static readonly ConditionalWeakTable<SplitContainerControl, object> hiddenContainers =
            new ConditionalWeakTable<SplitContainerControl, object>();

        public SplitGroupPanelBinding(Component component) : base(component)
        {
            panel = (SplitGroupPanel) component;
            control = (SplitContainerControl) panel.Parent;
            isPanel1 = (control.Panel1 == panel);
        }

        public override void SetVisible(bool visible)
        {
            // True when the other panel is currently shown: the container is not marked hidden,
            // and its visibility is Both or the other panel alone.
            bool visibility = !hiddenContainers.TryGetValue(control, out _) &&
                              (control.PanelVisibility == SplitPanelVisibility.Both ||
                               control.PanelVisibility == (isPanel1 ? SplitPanelVisibility.Panel2 : SplitPanelVisibility.Panel1));

            // Showing unhides and unmarks the container, then shows both panels if the sibling was
            // visible, or this panel alone if not. Hiding panel 1 while panel 2 is visible leaves
            // only Panel2; if panel 2 is already hidden, the container itself is hidden and
            // marked.
            if (visible)
            {
                control.Visible = true;
                hiddenContainers.Remove(control);
                if (visibility)
                {
                    control.PanelVisibility = SplitPanelVisibility.Both;
                }
                else
                {
                    if (isPanel1)
                    {
                        control.PanelVisibility = SplitPanelVisibility.Panel1;
                    }
                    else
                    {
                        control.PanelVisibility = SplitPanelVisibility.Panel2;
                    }
                }
            }
            else if (isPanel1)
            {
                if (visibility)
                {
                    control.PanelVisibility = SplitPanelVisibility.Panel2;
                }
                else
                {
                    control.Visible = false;
                    hiddenContainers.GetValue(control, c => new object());
                }
            }
            else
            {
                if (visibility)
                {
                    control.PanelVisibility = SplitPanelVisibility.Panel1;
                }
                else
                {
                    control.Visible = false;
                    hiddenContainers.GetValue(control, c => new object());
                }
            }
        }

    }
}
