/*
 * Connects a DevExpress menu item to the binding framework. DXMenuItemComponent wraps the item in
 * a Component so the binding can take it, clicks raise the binding's action, and visibility,
 * enablement and caption are set directly on the item.
 */
using System;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Quarovan.Standard.Forms.DExpress
{
	public class DXMenuItemBinding : ComponentBinding
	{
		private readonly DXMenuItem menuItem;

		public DXMenuItemBinding(Component component) : base(component)
		{
			menuItem = ((DXMenuItemComponent)component).MenuItem;
			menuItem.Click += menuItem_Click;
		}

		private void menuItem_Click(object sender, EventArgs e)
		{
			RaiseActionPerformed();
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
	}

	public class DXMenuItemComponent : Component
	{
		private DXMenuItem menuItem;

		public DXMenuItemComponent(DXMenuItem menuItem)
		{
			this.menuItem = menuItem;
		}

		public DXMenuItem MenuItem
		{
			get { return menuItem; }
		}
	}
}
