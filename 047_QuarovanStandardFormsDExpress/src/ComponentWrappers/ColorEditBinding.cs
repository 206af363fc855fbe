/*
 * Binds a Color property to a DevExpress ColorEdit, passing colour changes and focus loss on as
 * value-changed and leave notifications.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Quarovan.Standard.Reflection;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// Present a property of type <see cref="System.Drawing.Color"/> with a <see cref="ColorEdit"/>
    /// </summary>
    public class ColorEditBinding : BaseControlBinding
    {
        private readonly ColorEdit colorEdit;

        public ColorEditBinding(Component component) : base(component)
        {
            colorEdit = (ColorEdit)component;
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            // Empty input is only accepted when the bound property allows null.
            colorEdit.Properties.AllowNullInput = propertyInfo.AllowNullInput() ? DefaultBoolean.True : DefaultBoolean.False;
            colorEdit.Leave += ColorEditLeave;
            colorEdit.ColorChanged += ColorEditValueChanged;
            base.Initialize(propertyInfo, properties);
        }

        public override void SetValue(object value)
        {
            // A null value leaves the previously shown colour in place, since the cast to the
            // Color struct cannot take null.
            if (value != null)
            {
                colorEdit.Color = (System.Drawing.Color)value;
            }
        }

        public override object GetValue()
        {
            // Returns the editor's current colour.
            return colorEdit.Color;
        }

        private void ColorEditValueChanged(object sender, EventArgs eventArgs)
        {
            RaiseValueChanged();
        }

        private void ColorEditLeave(object sender, EventArgs e)
        {
            RaiseLeave();
        }
    }
}
