using System.ComponentModel;
using System.Drawing;

using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;

using DevExpress.XtraReports.UI;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// XRControlBinding is a <see cref="ControlBinding"/> specialized for
    /// handling a <see cref="DevExpress.XtraReports.UI.XRControl"/> control.
    /// </summary>
    public class XRControlBinding : ComponentBinding
    {
        private readonly XRControl control;

        /// <summary>
        /// Construct a <see cref="XRControlBinding"/>.
        /// </summary>
        /// <param name="component">The <see cref="Component"/> to be wrapped by this <see cref="XRControlBinding"/> instance.</param>
        public XRControlBinding(Component component) : base(component)
        {
            control = (XRControl) component;
        }

        /// <summary>
        /// Initializes this <see cref="ComponentBinding"/> and hooks it to the printing of the control.
        /// </summary>
        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            // The value is read from the report row each time the control prints and is not pushed
            // at bind time.
            control.BeforePrint += BindSupport_BeforePrint;
            base.Initialize(propertyInfo, properties);
        }

        /// <summary>
        /// Sets the label text of this <see cref="ComponentBinding"/>.
        /// </summary>
        /// <param name="text">The text to be displayed for this <see cref="ComponentBinding"/>.</param>
        public override void SetLabel(string text)
        {
            control.Text = text;
        }

        /// <summary>
        /// Sets the visibility of this <see cref="ComponentBinding"/>.
        /// This method typically has an indirect effect and is called from the <see cref="Component"/> that is wrapped.
        /// </summary>
        /// <param name="visible">if set to <c>true</c> this binding is visible.</param>
        public override void SetVisible(bool visible)
        {
            control.Visible = visible;
            base.SetVisible(visible);
        }

        /// <summary>
        /// Sets the foreground color of this <see cref="ComponentBinding"/>.
        /// The foreground color gives an indication of the constraints as set
        /// in the <see cref="BindSupport"/> and can be used to focus the user.
        /// </summary>
        /// <param name="color">The color indication.</param>
        public override void SetForegroundColor(Color color)
        {
            control.ForeColor = color;
            base.SetForegroundColor(color);
        }

        /// <summary>
        /// Sets the background color of this <see cref="ComponentBinding"/>.
        /// </summary>
        /// <param name="color">The color.</param>
        public override void SetBackgroundColor(Color color)
        {
            control.BackColor = color;
            base.SetBackgroundColor(color);
        }

        protected virtual void BindSupport_BeforePrint(object sender, CancelEventArgs e)
        {
            // A null current row, for example when no data source row is available, leaves the
            // printed value unchanged.
            var current = control.Report.GetCurrentRow();
            if (current != null)
            {
                var value = propInfo.GetValue(current, null);
                SetValue(value);
            }
        }
    }
}
