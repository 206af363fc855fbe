/*
 * A Label that skips its own background painting and, when its native window is created, adds a
 * flag to the extended window style.
 */
using System.Windows.Forms;

namespace Quarovan.Standard.Forms
{
    class TransparentLabel : Label
    {
        public TransparentLabel()
        {
            // The Opaque style stops the control from painting its background; double buffering is
            // turned off with it.
            this.SetStyle(ControlStyles.Opaque, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                var param = base.CreateParams;
                param.ExStyle |= 0x20;
                return param;
            }
        }
    }
}
