/*
 * A module designer whose only own behavior is overriding GetSkinFileNames to return two fixed
 * skin file names.
 */
using System.ComponentModel;
using DevExpress.ExpressApp.Design;
using DevExpress.ExpressApp.HtmlPropertyEditor.Web.Design;
using DevExpress.ExpressApp.Win;
namespace DevExpress.ExpressApp.HtmlPropertyEditor.Web.Design {
    /// <summary>
    /// ToolboxItem(false) keeps this class out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    internal class HtmlPropertyEditorAspNetModuleDesigner : AspNetModuleDesignerBase {
        protected override string[] GetSkinFileNames() {
            return new string[] { "ASPxHtmlEditor.skin", "ASPxSpellChecker.skin" };
        }
    }
}
