using System;
using System.ComponentModel;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Validation;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// <see cref="TrackBarControlBinding"/> handles a single component,
    /// attempting to map it to a bindable property.
    /// </summary>
    public class TrackBarControlBinding : BaseControlBinding
    {
        private readonly TrackBarControl trackBarControl;

        /// <summary>
        /// Create <see cref="TrackBarControlBinding"/> for given component.
        /// </summary>
        /// <param name="component">Checks to see if given component is supported.</param>
        public TrackBarControlBinding(Component component) : base(component)
        {
            trackBarControl = (TrackBarControl) component;
        }

        /// <summary>
        /// Synchronise component while editing.
        /// </summary>
        public override HandleType HandleDelayed
        {
            get { return HandleType.Timer; }
        }

        /// <summary>
        /// Initialize the binding for this component, could be for validation purposes.
        /// </summary>
        /// <param name="propertyInfo">The information about the property.</param>
        /// <param name="properties">Any additional properties.</param>
        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            trackBarControl.Leave += TrackBarControlLeave;
            trackBarControl.EditValueChanged += TrackBarControlValueChanged;

            // Both bounds must be present to apply a range; with only one, the control keeps its
            // default range.
            Attribute minimumAttribute = propertyInfo.GetCustomAttribute(typeof(MinimumAttribute), true);
            Attribute maximumAttribute = propertyInfo.GetCustomAttribute(typeof(MaximumAttribute), true);

            if ((maximumAttribute != null) && (minimumAttribute != null))
            {
                // The attribute values are cast to int, so fractional bounds are truncated.
                trackBarControl.Properties.Minimum = (int) ((MinimumAttribute) minimumAttribute).Minimum;
                trackBarControl.Properties.Maximum = (int) ((MaximumAttribute) maximumAttribute).Maximum;
                // Ticks split the range into about 20 steps; for example, a range of 0 to 100
                // gives a frequency of 5. Ranges under 20 give a frequency of 0.
                trackBarControl.Properties.TickFrequency = (trackBarControl.Properties.Maximum - trackBarControl.Properties.Minimum) / 20;
            }

            base.Initialize(propertyInfo, properties);
        }

        /// <summary>
        /// Set value for this component, according to actual value of property.
        /// </summary>
        /// <param name="value">The actual value of property that this component is bind to.</param>
        public override void SetValue(object value)
        {
            trackBarControl.Properties.EditValueChangedFiringMode = EditValueChangedFiringMode.Default;
            if (value != null)
            {
                trackBarControl.Properties.DisplayFormat.FormatType = FormatType.Custom;
                trackBarControl.Properties.EditFormat.FormatType = FormatType.Custom;

                // Convert.ToInt32 rounds fractional values to the nearest even integer and throws
                // on overflow.
                trackBarControl.Value = Convert.ToInt32(value);
            }
            else
            {
                trackBarControl.Properties.DisplayFormat.FormatType = FormatType.None;
                trackBarControl.Properties.EditFormat.FormatType = FormatType.None;
                trackBarControl.EditValue = null;
            }
        }

        /// <summary>
        /// Get current value for this component, so it could be set as value for property.
        /// </summary>
        /// <returns>Current value for this component.</returns>
        public override object GetValue()
        {
            // Value is always returned, so a cleared bar reports a number rather than null.
            return trackBarControl.Value;
        }

        private void TrackBarControlValueChanged(object sender, EventArgs eventArgs)
        {
            RaiseValueChanged();
        }

        private void TrackBarControlLeave(object sender, EventArgs e)
        {
            RaiseLeave();
        }
    }
}
