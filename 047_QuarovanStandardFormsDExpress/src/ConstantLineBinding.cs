/*
 * Drives a chart constant line through the binding interface. Visibility, label text and axis
 * value are written straight to the line that a ConstantLineComponent carries.
 */
using System.ComponentModel;

using DevExpress.XtraCharts;

using Quarovan.Standard.Data;

namespace Quarovan.Standard.Forms.DExpress
{
    public class ConstantLineBinding : ComponentBinding
    {
        private readonly ConstantLine constantLine;
        
        private readonly Axis axis = null;

        public ConstantLineBinding(Component component) : base(component)
        {
            constantLine = ((ConstantLineComponent)component).ConstantLine;
            axis = ((ConstantLineComponent) component).Axis;
        }

        public override void SetVisible(bool visible)
        {
            constantLine.Visible = visible;
        }

        /// <summary>
        /// Only double values are applied; any other type, null included, leaves the line where it
        /// is.
        /// </summary>
        public override void SetValue(object value)
        {
            if (value is double)
            {
                // With no axis, or an axis in Day units, the number is used as is. For any other
                // unit it is first turned into a DateTime by StringSupport.GetDateTime.
                if (axis == null || axis.DateTimeMeasureUnit == DateTimeMeasurementUnit.Day)
                {
                    constantLine.AxisValue = (double) value;
                }
                else
                {
                    constantLine.AxisValue = StringSupport.GetDateTime((double) value);
                }
            }
        }

        public override void SetLabel(string text)
        {
            constantLine.Title.Text = text;
        }
    }
}
