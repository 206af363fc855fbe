using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraVerticalGrid.Rows;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// The XtraTabControlBinding class offers methods to automatically bind an XtraTabControl to a model
    /// </summary>
    public class XtraTabControlBinding : ScrollableControlBinding
    {
        private readonly XtraTabControl tabControl;

        /// <summary>
        /// Constructs an instance of a XtraTabControlBinding
        /// </summary>
        /// <param name="component">The component for which to construct the binding.</param>
        public XtraTabControlBinding(Component component) : base(component)
        {
            this.tabControl = (XtraTabControl) component;
        }

        /// <summary>
        /// Sets the visiblity of the bound control.
        /// </summary>
        /// <param name="visible">Indicates whether the control is visible or not</param>
        public override void SetVisible(bool visible)
        {
             // Only the control's own Visible flag changes. The base visibility handling is not
             // called, so tab page headers and page visibility stay as they are.
             this.tabControl.Visible = visible;
        }
    }
}
