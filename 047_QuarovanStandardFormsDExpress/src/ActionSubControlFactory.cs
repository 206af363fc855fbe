using System.ComponentModel;
using System.Reflection;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraBars.Localization;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;
using DevExpress.XtraTreeList;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Returns an action sub control factory for the defined methodinfo
    /// </summary>
    public class ActionSubControlFactory : IActionSubControlFactory<PanelAction>
    {
        /// <summary>
        /// See description of interface method. Here is the actual implementation.
        /// </summary>
        public PanelAction CreateBoundControl(MethodInfo methodInfo, System.Type dataType,
                                              Component parentComponent)
        {
            // One button bound to the method by name; the data object is resolved through the
            // parent component when the action runs.
            var panelActionControl = new PanelAction();
            parentComponent.Bind(panelActionControl.Button, dataType, methodInfo.Name);
            return panelActionControl;
        }
    }
}
