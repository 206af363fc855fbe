/*
 * Builds a grid for list properties and binds the whole grid to the property. A read-only property
 * hides the toolbar and sets AdjustHeightToFit. That flag makes the property control factory skip
 * AdjustSizeToContents for the group holding the grid.
 */
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Data;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher.Enum;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Returns a sub control factory for a list
    /// </summary>
    public class SubControlFactoryForList : BasicPropertySubControlFactory<System.Collections.IList, GridViewControl>
    {
        protected override GridViewControl CreateControl(string name)
        {
            // PropertyInfo has been set by CreateBoundControl before this call, so the read-only
            // check reflects the bound property.
            var readOnly = PropertyInfo.IsReadOnly();
            return new GridViewControl
            {
                CurrentContext = Quarovan.Standard.Context.CurrentContext,
                Name = name,
                Dock = DockStyle.Fill,
                SendSelectionChanged = true,
                PropertyEditorReactionType = PropertyEditorReactionType.SingleClick,
                ShowToolbar = !readOnly,
                AdjustHeightToFit = readOnly
            };
        }
        protected override void BindControl(GridViewControl control, bool hasUnitInfo, string propertyName)
        {
            PropertyInfo propInfo = DataType.GetProperty(propertyName);
            // Detail tabs are shown only when the property's type implements IRelationListEx; the
            // property is looked up by name on DataType.
            var relationalList = typeof(IRelationListEx).IsAssignableFrom(propInfo.PropertyType);
            control.gridView1.OptionsDetail.ShowDetailTabs = relationalList;
            BindSupport.Bind(ParentComponent, control, DataType, propertyName);
        }
    }
}
