/*
 * Supplies the base module designer with the skin file names for the report toolbar and the report
 * viewer.
 */
using System.ComponentModel;
using DevExpress.ExpressApp.Design;

namespace DevExpress.ExpressApp.Reports.Web.Design {
    /// <summary>
    /// Keeps this designer out of the toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public class ReportsWebDesigner : AspNetModuleDesignerBase {
        protected override string[] GetSkinFileNames() {
            return new string[2] { "ReportToolbar.skin", "ReportViewer.skin" };
        }
    }
}
