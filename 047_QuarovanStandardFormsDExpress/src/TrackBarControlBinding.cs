/*
 * Binds a DevExpress TrackBarControl to an integer value. Its range comes from Minimum and Maximum
 * attributes on the bound property, and its value changes and leave events are reported through
 * the base binding. HandleDelayed reports Timer for this binding.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress
{
    public class TrackBarControlBinding : BaseControlBinding
    {
        private readonly TrackBarControl trackBarControl;

        public TrackBarControlBinding(Component component) : base(component)
        {
            trackBarControl = (TrackBarControl) component;            
        }

        public override HandleType HandleDelayed
        {
            get { return HandleType.Timer; }
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {            
            // Leave and EditValueChanged are forwarded to RaiseLeave and RaiseValueChanged.
            trackBarControl.Leave += TrackBarControlLeave;            
            trackBarControl.EditValueChanged += TrackBarControlValueChanged;

            Attribute minAtt = propertyInfo.GetCustomAttribute(typeof(MinimumAttribute), true);            
            Attribute maxAtt = propertyInfo.GetCustomAttribute(typeof(MaximumAttribute), true);            
            // The range is applied only when both attributes are present; otherwise the control
            // keeps its own limits. The bounds are truncated to int.
            if ((maxAtt != null) && (minAtt != null))
            {
                trackBarControl.Properties.Minimum = (int)((MinimumAttribute)minAtt).Minimum;
                trackBarControl.Properties.Maximum = (int)((MaximumAttribute)maxAtt).Maximum;
                // Aims for about 20 ticks: a range of 0 to 100 gives a frequency of 5, and by
                // integer division any range under 20 gives 0.
                trackBarControl.Properties.TickFrequency = (trackBarControl.Properties.Maximum - trackBarControl.Properties.Minimum)/20;
            }
            base.Initialize(propertyInfo, properties);
        }

        public override void SetValue(object value)
        {
            trackBarControl.Properties.EditValueChangedFiringMode = EditValueChangedFiringMode.Default;
            if (value != null)
            {
                trackBarControl.Properties.DisplayFormat.FormatType = FormatType.Custom;
                trackBarControl.Properties.EditFormat.FormatType = FormatType.Custom;

                // Convert.ToInt32 rounds to the nearest integer, and halves go to the even
                // neighbour, so 2.5 becomes 2 and 3.5 becomes 4.
                trackBarControl.Value = Convert.ToInt32(value);
            }
            else
            {
                // Null drops custom formatting and clears EditValue.
                trackBarControl.Properties.DisplayFormat.FormatType = FormatType.None;
                trackBarControl.Properties.EditFormat.FormatType = FormatType.None;

                trackBarControl.EditValue = null;
            }            
        }

        public override object GetValue()
        {
            // Returns the int Value, so even after a null was set the result is never null.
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
