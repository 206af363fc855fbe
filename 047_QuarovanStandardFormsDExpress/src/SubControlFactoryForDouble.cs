/*
 * Creates a top-docked numeric panel for double properties, unless their format starts with G or
 * E; binding comes from the simple-property base.
 */
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Returns a double sub control factory
    /// </summary>
    public class SubControlFactoryForDouble : SimplePropertySubControlFactory<double, PanelTextNumericValue>
    {
        protected override PanelTextNumericValue CreateControl(string name)
        {
            return new PanelTextNumericValue(name) { Dock = DockStyle.Top };
        }
    }
}
