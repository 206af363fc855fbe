/*
 * Binds a WinForms ToolStripMenuItem: visibility, enabled state and label are written straight to
 * the item, and each click is passed on as an action through RaiseActionPerformed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class MenuItemBinding : ComponentBinding
    {
        private readonly ToolStripMenuItem menuItem;

        // CONSTRUCTOR

        public MenuItemBinding(Component component) : base(component)
        {
            menuItem = (ToolStripMenuItem) component;
            // The click handler is attached as soon as the binding is constructed, not in
            // Initialize.
            menuItem.Click += MenuItem_Click;
        }

        // METHODS

        public override void SetVisible(bool visible)
        {
            menuItem.Visible = visible;
        }

        public override void SetEnabled(bool enabled)
        {
            menuItem.Enabled = enabled;
        }

        public override void SetLabel(string text)
        {
            menuItem.Text = text;
        }

        private void MenuItem_Click(object sender, EventArgs e)
        {
            RaiseActionPerformed();
        }
    }
}
