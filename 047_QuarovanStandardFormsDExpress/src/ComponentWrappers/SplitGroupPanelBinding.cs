using System.ComponentModel;
using System.Runtime.CompilerServices;
using Quarovan.Standard.Reflection;
using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// <see cref="SplitGroupPanelBinding"/> handles a single component,
    /// attempting to map it to a bindable property.
    /// </summary>
    public class SplitGroupPanelBinding : ComponentBinding
    {
        private readonly SplitGroupPanel panel;
        private readonly SplitContainerControl control;
        private readonly bool isPanel1;
        private static readonly ConditionalWeakTable<SplitContainerControl, object> hiddenContainers =
            new ConditionalWeakTable<SplitContainerControl, object>();

        /// <summary>
        /// Create <see cref="SplitGroupPanelBinding"/> for given component.
        /// </summary>
        /// <param name="component">Checks to see if given component is supported.</param>
        public SplitGroupPanelBinding(Component component) : base(component)
        {
            // The panel's parent must be a SplitContainerControl, or the cast throws.
            panel = (SplitGroupPanel) component;
            control = (SplitContainerControl) panel.Parent;
            // The panel's side is fixed at construction time and selects which PanelVisibility
            // values count as showing it.
            isPanel1 = control.Panel1 == panel;
        }

        /// <summary>
        /// Show or hide the panel. Because of a bug in DevExpress, we cannot hide panel1 when panel2
        /// is already not visible. We therefore have to call property PanelVisibility more than once,
        /// and to compensate for wrong switching to Maximized (due to the bug), we have to force the
        /// container to be invisible before switching to 'Normal' if that's appropriate.
        /// </summary>
        /// <param name="visible">A value indicating if the component should become visible or not.</param>
        public override void SetVisible(bool visible)
        {
            // isVisible holds whether the other panel is currently shown: the container was not
            // hidden by a full hide, and PanelVisibility still includes the other side.
            bool isVisible = !hiddenContainers.TryGetValue(control, out _);
            if (isPanel1)
            {
                isVisible &= control.PanelVisibility == SplitPanelVisibility.Both ||
                             control.PanelVisibility == SplitPanelVisibility.Panel2;
            }
            else
            {
                isVisible &= control.PanelVisibility == SplitPanelVisibility.Both ||
                             control.PanelVisibility == SplitPanelVisibility.Panel1;
            }

            if (visible)
            {
                // The container is made visible before PanelVisibility is changed, so that showing
                // a panel after a full hide takes effect.
                control.Visible = true; // Ensure attempt to enlarge visible panel doesn't get ignored
                hiddenContainers.Remove(control);

                if (isVisible)
                {
                    // With the other panel showing, both panels are shown; otherwise only this
                    // panel is shown, taking the full area.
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
            else
            {
                if (isPanel1)
                {
                    if (isVisible)
                    {
                        control.PanelVisibility = SplitPanelVisibility.Panel2;
                    }
                    else
                    {
                        // Hiding the last visible panel hides the whole container rather than
                        // setting a PanelVisibility that shows nothing. The container is remembered
                        // as hidden, so a later show of either panel starts from single-panel mode.
                        control.Visible = false;
                        hiddenContainers.GetValue(control, c => new object());
                    }
                }
                else
                {
                    if (isVisible)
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
}
