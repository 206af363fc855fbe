/*
 * Binds a DevExpress NavBarItem as an action. A click on any of its links raises the base
 * binding's action-performed notification, and enabled, visible and label requests are copied onto
 * the item.
 */
using System.ComponentModel;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Reflection;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;

namespace Quarovan.Standard.Forms.DExpress
{
    public class NavBarItemBinding : ComponentBinding
    {
        private readonly NavBarItem navBarItem;

        public NavBarItemBinding(Component component)
            : base(component)
        {
            navBarItem = (NavBarItem)component;
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            // The handler is subscribed in Initialize rather than in the constructor, so clicks
            // are reported only after initialization.
            navBarItem.LinkClicked += new NavBarLinkEventHandler(ButtonClick);
            base.Initialize(propertyInfo, properties);
        }

        public override void SetEnabled(bool enabled)
        {
            navBarItem.Enabled = enabled;
        }

        public override void SetVisible(bool visible)
        {
            navBarItem.Visible = visible;
        }

        public override void SetLabel(string text)
        {
            navBarItem.Caption = text;
        }

        private void ButtonClick(object sender, System.EventArgs e)
        {
            RaiseActionPerformed();
        }
    }
}
