/*
 * Binds a toolbar Bar so visibility requests reach it; the constructor cast throws if the
 * component is not a Bar.
 */
using System.ComponentModel;

using DevExpress.XtraBars;

namespace Quarovan.Standard.Forms.DExpress
{
    public class BarBinding : ComponentBinding
    {
        private readonly Bar bar;

        public BarBinding(Component component) : base(component)
        {
            bar = (Bar) component;
        }
        public override void SetVisible(bool visible)
        {
            bar.Visible = visible;
        }
    }
}
