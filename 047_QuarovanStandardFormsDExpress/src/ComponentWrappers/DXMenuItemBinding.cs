/*
 * Binds a DevExpress DXMenuItem: visibility, enabling and caption go straight to the item, and a
 * click raises ActionPerformed. DXMenuItemComponent wraps the item as a Component because the
 * binding constructor takes a Component.
 */
using System;
using System.ComponentModel;

using DevExpress.Utils.Menu;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class DXMenuItemBinding : ComponentBinding
    {
        readonly DXMenuItem menuItem;

        public DXMenuItemBinding(Component component) : base(component)
        {
            // The component must be a DXMenuItemComponent, and the click handler is attached here,
            // once per binding.
            menuItem = ((DXMenuItemComponent) component).MenuItem;
            menuItem.Click += menuItem_Click;
        }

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
            menuItem.Caption = text;
        }

        void menuItem_Click(object sender, EventArgs e)
        {
            RaiseActionPerformed();
        }
    }

    public class DXMenuItemComponent : Component
    {
        public DXMenuItemComponent(DXMenuItem menuItem)
        {
            MenuItem = menuItem;
        }

        public DXMenuItem MenuItem { get; private set; }
    }
}
