/*
 * Binds a DevExpress ColorEdit to a Color. ColorChanged raises value-changed, Leave raises leave,
 * and null input is allowed as far as the property permits.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress
{
    public class ColorEditBinding : BaseControlBinding
    {
        private ColorEdit colorEdit;

        public ColorEditBinding(Component component) : base(component)
        {
            colorEdit = (ColorEdit)component;
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            colorEdit.Properties.AllowNullInput = propertyInfo.AllowNullInput()
                ? DefaultBoolean.True
                : DefaultBoolean.False;
            colorEdit.Leave += new EventHandler(ColorEditLeave);
            colorEdit.ColorChanged += new EventHandler(ColorEditValueChanged);

            base.Initialize(propertyInfo, properties);
        }

        public override void SetValue(object value)
        {
            // A null value is ignored, so the editor keeps its previous color; any other value
            // must be a Color.
            if (value != null) colorEdit.Color = (Color)value;
        }

        public override object GetValue()
        {
            // Always returns a Color struct, never null.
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
