/*
 * Binds a DevExpress NavBarItem so that clicking its link raises an action, while enabled state,
 * visibility and label go directly to the item's Enabled, Visible and Caption.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraNavBar;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class NavBarItemBinding : ComponentBinding
    {
        private readonly NavBarItem navBarItem;

        // CONSTRUCTOR
        
        public NavBarItemBinding(Component component) : base(component)
        {
            navBarItem = (NavBarItem)component;
        }

        // @METHODS

        public override void Initialize(Quarovan.Standard.Reflection.BindPropertyInfo propertyInfo, params string[] properties)
        {
            // Each call to Initialize adds one more LinkClicked handler, so it should run once per
            // binding.
            navBarItem.LinkClicked += ButtonClick;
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

        private void ButtonClick(object sender, EventArgs e)
        {
            RaiseActionPerformed();
        }
    }
}
