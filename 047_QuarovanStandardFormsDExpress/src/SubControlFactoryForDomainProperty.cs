/*
 * Creates a top-docked combo box panel; the property control factory uses it directly for domain
 * properties when the data type implements IDomain.
 */
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Returns a domain control
    /// </summary>
    public class SubControlFactoryForDomainProperty : SimplePropertySubControlFactory<object, PanelTextComboBoxValue>
    {
        protected override PanelTextComboBoxValue CreateControl(string name)
        {
            return new PanelTextComboBoxValue(name) { Dock = DockStyle.Top };
        }
    }
}
