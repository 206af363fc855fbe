using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraReports.UI;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// The XRShapeBinding class offers a class to handle bindings between XRShapes and a data source
    /// </summary>
    public class XRShapeBinding : XRControlBinding
    {

        private readonly XRShape shape;

        /// <summary>
        /// Constructs an instance of XRShapeBinding
        /// </summary>
        /// <param name="component">The component on which this binding is active</param>
        public XRShapeBinding(Component component) : base(component)
        {
            shape = (XRShape) component;

        }

        /// <summary>
        /// Sets the bound control
        /// </summary>
        /// <param name="value">The new value for the control</param>
        public override void SetValue(object value)
        {
            // Only Color values have an effect; they set the fill, and any other value, null
            // included, is ignored.
            if (value is Color)
            {
                shape.FillColor = (Color)value;  
            }
        }
    }
}
