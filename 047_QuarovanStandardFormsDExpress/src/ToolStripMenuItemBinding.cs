/*
 * Binds a WinForms ToolStripMenuItem in one of two ways. For a bool property, the item shows a
 * check mark that each click toggles and reports as a value change. For any other member type, a
 * click reports an action. Initialize picks the click handler from the member type, and SetValue
 * and GetValue repeat the same test on the base property info.
 */
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraReports.UI;

namespace Quarovan.Standard.Forms.DExpress
{
    public class ToolStripMenuItemBinding : ComponentBinding
    {
        private readonly ToolStripMenuItem toolStripMenuItem;

        public ToolStripMenuItemBinding(Component component) : base(component)
        {
            toolStripMenuItem = (ToolStripMenuItem)component;
        }

        public override void Initialize(Quarovan.Standard.Reflection.BindPropertyInfo propertyInfo, params string[] properties)
        {
            // Properties get the toggle handler; every other member type gets the action handler.
            if (propertyInfo.MemberType == System.Reflection.MemberTypes.Property)
            {
                toolStripMenuItem.Click += new EventHandler(ToolStripMenuItemChanged);
            }
            else
            {
                toolStripMenuItem.Click += new EventHandler(ToolStripMenuItemClick);
            }

            base.Initialize(propertyInfo, properties);
        }

        public override void SetValue(object value)
        {
            if (propInfo.MemberType == System.Reflection.MemberTypes.Property)
            {
                // This is an unboxing cast, so a property bound here must supply bool values.
                toolStripMenuItem.Checked = (bool)value;
            }
        }

        public override object GetValue()
        {
            if (propInfo.MemberType == System.Reflection.MemberTypes.Property)
            {
                return toolStripMenuItem.Checked;
            }
            // Members that are not properties have no value to read.
            return null;
        }

        public override void SetEnabled(bool enabled)
        {
            toolStripMenuItem.Enabled = enabled;
        }

        public override void SetVisible(bool visible)
        {
            toolStripMenuItem.Visible = visible;
            // Both Visible and Available are set, so a hidden item also drops out of the menu
            // layout.
            toolStripMenuItem.Available = visible;
        }

        public override void SetLabel(string text)
        {
            toolStripMenuItem.Text = text;
        }

        private void ToolStripMenuItemChanged(object sender, EventArgs e)
        {
            // The check state is toggled before notifying, so GetValue already returns the new
            // state.
            toolStripMenuItem.Checked = !toolStripMenuItem.Checked;
            RaiseValueChanged();
        }

        private void ToolStripMenuItemClick(object sender, EventArgs e)
        {
            RaiseActionPerformed();
        }
    }
}
