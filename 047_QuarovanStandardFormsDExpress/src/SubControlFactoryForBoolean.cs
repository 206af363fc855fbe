/*
 * Builds a top-docked boolean panel and binds its label and its value editor in two separate
 * BindSupport.Bind calls, replacing the combined text-and-value bind of the base class.
 */
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Returns a boolean sub control factory
    /// </summary>
    public class SubControlFactoryForBoolean : SimplePropertySubControlFactory<bool, PanelTextBooleanValue>
    {
        protected override PanelTextBooleanValue CreateControl(string name)
        {
            return new PanelTextBooleanValue(name) { Dock = DockStyle.Top };
        }

        protected override void BindControl(PanelTextBooleanValue control, bool hasUnitInfo, string propertyName)
        {
            // A unit attribute switches the label binding to LabelAndUnit; the edit control is
            // bound to the value either way.
            BindingType bindingType = hasUnitInfo ? BindingType.LabelAndUnit : BindingType.Label;

            BindSupport.Bind(ParentComponent, control.LabelControl, DataType, propertyName, bindingType);
            BindSupport.Bind(ParentComponent, control.EditControl, DataType, propertyName, BindingType.Value);
        }
    }
}
