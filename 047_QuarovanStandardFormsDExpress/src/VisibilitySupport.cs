/*
 * Keeps requested visibility per control in static dictionaries and links dependent controls to
 * the controls that govern them. SetVisible records the flag without setting Control.Visible,
 * marks the parent dirty through FormsSupport and then re-evaluates the control's dependents.
 * IsVisible prefers a recorded flag over Control.Visible. A dependent is visible when any of its
 * controllers is visible.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    public static class VisibilitySupport
    {
        private static readonly Dictionary<Control, bool> visibleControls = new Dictionary<Control, bool>();
        private static readonly Dictionary<Control, Control[]> controllingControls = new Dictionary<Control, Control[]>();
        private static readonly Dictionary<Control, List<Control>> dependentControls = new Dictionary<Control, List<Control>>();

        public static void SetVisible(Control control, bool visible)
        {
            visibleControls[control] = visible;
            
            if (control.Parent != null)
            {
                FormsSupport.SetDirty(control.Parent);    
            }

            UpdateVisibility(control);
        }

        public static bool IsVisibilityRequested(Control control)
        {
            return visibleControls.ContainsKey(control);
        }

        /// <summary>
        /// A control hidden through SetVisible reads false here even while its own Visible property
        /// is still true.
        /// </summary>
        public static bool IsVisible(Control control)
        {
            if (visibleControls.ContainsKey(control))
            {
                return visibleControls[control];
            }
            return control.Visible;
        }

        /// <summary>
        /// Replaces the controller list of the control but appends to each controller's dependents,
        /// so registering the same control twice lists it twice under a controller.
        /// </summary>
        public static void RegisterVisibility(Control control, params Control[] controls)
        {
            controllingControls[control] = controls;

            foreach (Control c in controls)
            {
                if (!dependentControls.ContainsKey(c))
                {
                    dependentControls[c] = new List<Control>();
                }
                dependentControls[c].Add(control);
            }
        }

        /// <summary>
        /// Recurses through SetVisible only when a dependent's value changes, so the chain stops
        /// once values settle; hiding A, the only controller of B, hides B and then re-evaluates
        /// B's own dependents.
        /// </summary>
        private static void UpdateVisibility(Control control)
        {
            if (dependentControls.ContainsKey(control))
            {
                foreach (Control c in dependentControls[control])
                {
                    bool v = controllingControls[c].Any(p => IsVisible(p));
                    if (v != IsVisible(c))
                    {
                        SetVisible(c, v);
                    }
                }
            }
        }
    }
}
