/*
 * Creates a numeric panel for decimal properties, named after the property and docked to the top;
 * the simple-property base supplies label and value binding.
 */
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Returns a decimal sub control factory
    /// </summary>
    public class SubControlFactoryForDecimal : SimplePropertySubControlFactory<decimal, PanelTextNumericValue>
    {
        protected override PanelTextNumericValue CreateControl(string name)
        {
            return new PanelTextNumericValue(name) { Dock = DockStyle.Top };
        }
    }
}
