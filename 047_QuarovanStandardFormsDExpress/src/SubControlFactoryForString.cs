/*
 * Creates a top-docked string panel; the property control factory also uses it for doubles with G
 * or E formats and for non-linkable properties without a registered factory.
 */
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Returns a string sub control factory
    /// </summary>
    public class SubControlFactoryForString : SimplePropertySubControlFactory<string, PanelTextStringValue>
    {
        protected override PanelTextStringValue CreateControl(string name)
        {
            return new PanelTextStringValue(name) { Dock = DockStyle.Top };
        }
    }
}
