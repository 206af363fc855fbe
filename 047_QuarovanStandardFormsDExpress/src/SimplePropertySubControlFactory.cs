using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Basic implementation of the subcontrol factory for simple properties (string, bool, etc...). 
    /// </summary>
    /// <typeparam name="ShownDataType">Type of data shown</typeparam>
    /// <typeparam name="ControlType">Type of control type</typeparam>
    public abstract class SimplePropertySubControlFactory<ShownDataType, ControlType> : BasicPropertySubControlFactory<ShownDataType, ControlType> where ControlType : Control, ILabelEditControl
    {
        protected override void BindControl(ControlType control, bool hasUnitInfo, string propertyName)
        {
            // The unit variant shows the unit next to the label text; both bind the label and the
            // value editor to the same property.
            BindMethod bindfunction = hasUnitInfo ? (BindMethod) BindSupport.BindTextValueAndUnit : BindSupport.BindTextAndValue;
            bindfunction(ParentComponent, control.LabelControl, control.EditControl, DataType, propertyName);
        }

        private delegate void BindMethod(Component parent, Component textControl, Component valueControl, 
                                         Type dataObjectType, string dataObjectPropertyName);
    }
}
