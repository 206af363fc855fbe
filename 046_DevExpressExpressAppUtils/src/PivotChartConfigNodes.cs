/*
 * Declares a version string constant and a web module designer whose only override returns a
 * single skin file name.
 */
using DevExpress.ExpressApp.Design;
namespace DevExpress.ExpressApp.Utils {
    internal class Consts {
        public const string FileVersion = "12.2.13.0";
    }
}

namespace DevExpress.ExpressApp.PivotChart.Web.Design {

    /// <summary>
    /// Keeps this designer class from appearing as a toolbox item.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    internal class PivotChartWebDesigner : AspNetModuleDesignerBase {
        protected override string[] GetSkinFileNames() {
            return new string[] { "ASPxPivotGrid.skin" };
        }
    }
}
