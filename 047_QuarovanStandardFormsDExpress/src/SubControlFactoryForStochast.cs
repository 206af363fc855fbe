/*
 * Creates a top-docked popup container panel for Stochast properties; label, value and an optional
 * unit are bound by the simple-property base.
 */
using System.Windows.Forms;
using Quarovan.Probabilistic;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Returns a stochast sub control factory
    /// </summary>
    public class SubControlFactoryForStochast : SimplePropertySubControlFactory<Stochast, PanelTextPopupContainerEdit>
    {
        protected override PanelTextPopupContainerEdit CreateControl(string name)
        {
            return new PanelTextPopupContainerEdit(name) {Dock = DockStyle.Top};
        }
    }
}
