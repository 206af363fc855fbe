using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// <see cref="ToolStripMenuItemBinding"/> handles a single component,
    /// attempting to map it to a bindable property.
    /// </summary>
    public class ToolStripMenuItemBinding : ComponentBinding
    {
        private readonly ToolStripMenuItem toolStripMenuItem;

        /// <summary>
        /// Create <see cref="ToolStripMenuItemBinding"/> for given component.
        /// </summary>
        /// <param name="component">Checks to see if given component is supported.</param>
        public ToolStripMenuItemBinding(Component component) : base(component)
        {
            toolStripMenuItem = (ToolStripMenuItem) component;
        }

        /// <summary>
        /// Initialize the binding for this component, could be for validation purposes.
        /// </summary>
        /// <param name="propertyInfo">The information about the property.</param>
        /// <param name="properties">Any additional properties.</param>
        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            // A property is bound as a checked toggle, and any other member type is treated as an
            // action. The choice is made once, at Initialize.
            if (propertyInfo.MemberType == MemberTypes.Property)
            {
                toolStripMenuItem.Click += ToolStripMenuItemChanged;
            }
            else
            {
                toolStripMenuItem.Click += ToolStripMenuItemClick;
            }

            base.Initialize(propertyInfo, properties);
        }

        /// <summary>
        /// Set value for this component, according to actual value of property.
        /// </summary>
        /// <param name="value">The actual value of property that this component is bind to.</param>
        public override void SetValue(object value)
        {
            if (propInfo.MemberType == MemberTypes.Property)
            {
                // The value must be a non-null bool for property bindings; for other members the
                // value is ignored.
                toolStripMenuItem.Checked = (bool) value;
            }
        }

        /// <summary>
        /// Get current value for this component, so it could be set as value for property.
        /// </summary>
        /// <returns>Current value for this component.</returns>
        public override object GetValue()
        {
            if (propInfo.MemberType == MemberTypes.Property)
            {
                return toolStripMenuItem.Checked;
            }

            // Action members have no value, so they return null.
            return null;
        }

        /// <summary>
        /// Set the enabled state for this component, according to actual state of property.
        /// </summary>
        /// <param name="enabled">The actual state of any locking property.</param>
        public override void SetEnabled(bool enabled)
        {
            toolStripMenuItem.Enabled = enabled;
        }

        /// <summary>
        /// Set the visible for this component, according to actual state of property.
        /// </summary>
        /// <param name="visible">The actual state of any visibility property (e.g. ToolState).</param>
        public override void SetVisible(bool visible)
        {
            toolStripMenuItem.Visible = visible;
            // Available is set too, so a hidden item also gives up its layout space in the strip.
            toolStripMenuItem.Available = visible;
        }

        /// <summary>
        /// Set the Text for this component, according to actual value of property.
        /// </summary>
        /// <param name="text">The actual text of property that this component is bind to.</param>
        public override void SetLabel(string text)
        {
            toolStripMenuItem.Text = text;
        }

        private void ToolStripMenuItemChanged(object sender, EventArgs e)
        {
            // due to binding (ValueOnUpdate) and triggered event, the ToolStripItem's checked is already changed here
            // Toggle back.
            toolStripMenuItem.Checked = !toolStripMenuItem.Checked;
            RaiseValueChanged();
        }

        private void ToolStripMenuItemClick(object sender, EventArgs e)
        {
            RaiseActionPerformed();
        }
    }
}
