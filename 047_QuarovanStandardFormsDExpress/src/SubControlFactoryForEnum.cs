/*
 * Creates a top-docked combo box panel for enum-valued properties, the same panel type as for
 * domain properties; binding is inherited.
 */
using System;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Returns a enum control
    /// </summary>
    public class SubControlFactoryForEnum : SimplePropertySubControlFactory<Enum, PanelTextComboBoxValue>
    {
        protected override PanelTextComboBoxValue CreateControl(string name)
        {
            return new PanelTextComboBoxValue(name) { Dock = DockStyle.Top };
        }
    }
}
