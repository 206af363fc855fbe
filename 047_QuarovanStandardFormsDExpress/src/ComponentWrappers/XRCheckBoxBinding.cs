using System.ComponentModel;

using DevExpress.XtraReports.UI;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// XRCheckBoxBinding is a <see cref="XRControlBinding"/> specialized for
    /// handling a <see cref="DevExpress.XtraReports.UI.XRCheckBox"/> control.
    /// </summary>
    public class XRCheckBoxBinding : XRControlBinding
    {
        private readonly XRCheckBox checkBox;

        /// <summary>
        /// Construct a <see cref="XRCheckBoxBinding"/>.
        /// </summary>
        /// <param name="component">The <see cref="Component"/> to be wrapped by this <see cref="XRCheckBoxBinding"/> instance.</param>
        public XRCheckBoxBinding(Component component) : base(component)
        {
            checkBox = (XRCheckBox) component;
        }

        /// <summary>
        /// Sets the value of this <see cref="XRCheckBoxBinding"/>.
        /// </summary>
        /// <param name="value">The value to be set.</param>
        public override void SetValue(object value)
        {
            // Throws on null or a non-bool value, so this fits only bindings to a non-nullable
            // bool.
            checkBox.Checked = (bool) value;
        }
    }
}
