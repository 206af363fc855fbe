/*
 * Base binding for scrollable controls that ignores enable requests, so the wrapped control keeps
 * its enabled state.
 */
using System.ComponentModel;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class ScrollableControlBinding : ControlBinding
    {
        public ScrollableControlBinding(Component component) : base(component)
        {
        }

        public override void SetEnabled(bool enabled)
        {
            // no default implementation (scroll bar always enabled)
        }
    }
}
