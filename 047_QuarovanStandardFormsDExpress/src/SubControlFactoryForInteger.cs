/*
 * Creates a top-docked numeric panel for int properties, named after the property; label and value
 * binding come from the simple-property base.
 */
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Returns a integer sub control factory
    /// </summary>
    public class SubControlFactoryForInteger : SimplePropertySubControlFactory<int, PanelTextNumericValue>
    {
        protected override PanelTextNumericValue CreateControl(string name)
        {
            return new PanelTextNumericValue(name) { Dock = DockStyle.Top };
        }
    }
}
