/*
 * Creates a link panel that fills its parent instead of docking to the top; the property control
 * factory uses it for linkable properties without a registered factory.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    public class SubControlFactoryForLinkedObject : SimplePropertySubControlFactory<List<object>, PanelTextLinkValue>
    {
        protected override PanelTextLinkValue CreateControl(string name)
        {
            return new PanelTextLinkValue
            {
                Name = name,
                Dock = DockStyle.Fill,
            };
        }
    }
}
