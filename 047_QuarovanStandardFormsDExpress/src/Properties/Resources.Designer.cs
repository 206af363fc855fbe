using System.Reflection;
using System.Resources;

namespace Quarovan.Standard.Forms.DExpress.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {}
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Quarovan.Standard.Forms.DExpress.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        public static string AddCaption {
            get { return ResourceManager.GetString("AddCaption", resourceCulture); }
        }
        public static global::System.Drawing.Bitmap AddItem_Glyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("AddItem.Glyph", resourceCulture))); }
        }
        public static string AddItemHint {
            get { return ResourceManager.GetString("AddItemHint", resourceCulture); }
        }
        public static string AddRowCaption {
            get { return ResourceManager.GetString("AddRowCaption", resourceCulture); }
        }
        public static string AddselectedobjectCaption {
            get { return ResourceManager.GetString("AddselectedobjectCaption", resourceCulture); }
        }
        public static string AllCaption {
            get { return ResourceManager.GetString("AllCaption", resourceCulture); }
        }
        public static string CancelCaption {
            get { return ResourceManager.GetString("CancelCaption", resourceCulture); }
        }
        public static string CannotPasteInSameRow {
            get { return ResourceManager.GetString("CannotPasteInSameRow", resourceCulture); }
        }
        public static string ClipBoardCleared {
            get { return ResourceManager.GetString("ClipBoardCleared", resourceCulture); }
        }
        public static string ClipBoardEmpty {
            get { return ResourceManager.GetString("ClipBoardEmpty", resourceCulture); }
        }
        public static global::System.Drawing.Bitmap CollapseAll_Glyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("CollapseAll.Glyph", resourceCulture))); }
        }
        public static string CollapseAllCaption {
            get { return ResourceManager.GetString("CollapseAllCaption", resourceCulture); }
        }
        public static string CollapseallHint {
            get { return ResourceManager.GetString("CollapseallHint", resourceCulture); }
        }
        public static string Column {
            get { return ResourceManager.GetString("Column", resourceCulture); }
        }
        public static string CombinedMessage {
            get { return ResourceManager.GetString("CombinedMessage", resourceCulture); }
        }
        public static string CondensedviewCaption {
            get { return ResourceManager.GetString("CondensedviewCaption", resourceCulture); }
        }
        public static string CopyCaption {
            get { return ResourceManager.GetString("CopyCaption", resourceCulture); }
        }
        public static global::System.Drawing.Bitmap CopyItem_Glyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("CopyItem.Glyph", resourceCulture))); }
        }
        public static string CopyItemHint {
            get { return ResourceManager.GetString("CopyItemHint", resourceCulture); }
        }
        public static string CopytoClipboardCaption {
            get { return ResourceManager.GetString("CopytoClipboardCaption", resourceCulture); }
        }
        public static string CutCaption {
            get { return ResourceManager.GetString("CutCaption", resourceCulture); }
        }
        public static global::System.Drawing.Bitmap CutItem_Glyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("CutItem.Glyph", resourceCulture))); }
        }
        public static string CutItemHint {
            get { return ResourceManager.GetString("CutItemHint", resourceCulture); }
        }
        public static string CutItemsRemoved {
            get { return ResourceManager.GetString("CutItemsRemoved", resourceCulture); }
        }
        public static string DataSourceEmpty {
            get { return ResourceManager.GetString("DataSourceEmpty", resourceCulture); }
        }
        public static string DefaultEmail {
            get { return ResourceManager.GetString("DefaultEmail", resourceCulture); }
        }
        public static string DefaultTelephoneNumber {
            get { return ResourceManager.GetString("DefaultTelephoneNumber", resourceCulture); }
        }
        public static global::System.Drawing.Bitmap Delete {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Delete", resourceCulture))); }
        }
        public static string DeleteCaption {
            get { return ResourceManager.GetString("DeleteCaption", resourceCulture); }
        }
        public static global::System.Drawing.Bitmap DeleteItem_Glyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("DeleteItem.Glyph", resourceCulture))); }
        }
        public static string DeleteItemHint {
            get { return ResourceManager.GetString("DeleteItemHint", resourceCulture); }
        }
        public static string DeleterowCaption {
            get { return ResourceManager.GetString("DeleterowCaption", resourceCulture); }
        }
        public static string DeleteselectedobjectCaption {
            get { return ResourceManager.GetString("DeleteselectedobjectCaption", resourceCulture); }
        }
        public static string Deletion {
            get { return ResourceManager.GetString("Deletion", resourceCulture); }
        }
        public static string DescriptionCaption {
            get { return ResourceManager.GetString("DescriptionCaption", resourceCulture); }
        }
        public static global::System.Drawing.Bitmap DownArrow {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("DownArrow", resourceCulture))); }
        }
        public static string EditCaption {
            get { return ResourceManager.GetString("EditCaption", resourceCulture); }
        }
        public static string EditCaptionHint {
            get { return ResourceManager.GetString("EditCaptionHint", resourceCulture); }
        }
        public static global::System.Drawing.Bitmap EditUnit5 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("EditUnit5", resourceCulture))); }
        }
        public static global::System.Drawing.Bitmap Error {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Error", resourceCulture))); }
        }
        public static global::System.Drawing.Bitmap ExpandAll_Glyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ExpandAll.Glyph", resourceCulture))); }
        }
        public static string ExpandAllCaption {
            get { return ResourceManager.GetString("ExpandAllCaption", resourceCulture); }
        }
        public static string ExpandallItemHint {
            get { return ResourceManager.GetString("ExpandallItemHint", resourceCulture); }
        }
        public static global::System.Drawing.Bitmap ExportLayers {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ExportLayers", resourceCulture))); }
        }
        public static string ExporttoFileCaption {
            get { return ResourceManager.GetString("ExporttoFileCaption", resourceCulture); }
        }
        public static global::System.Drawing.Bitmap GenericProgressScreen {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("GenericProgressScreen", resourceCulture))); }
        }
        public static global::System.Drawing.Bitmap GenericSplashScreen {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("GenericSplashScreen", resourceCulture))); }
        }
        public static string GeoGrid {
            get { return ResourceManager.GetString("GeoGrid", resourceCulture); }
        }
        public static string GeoTextEditDimensionalToolTip {
            get { return ResourceManager.GetString("GeoTextEditDimensionalToolTip", resourceCulture); }
        }
        public static string GeoTextEditNonDimensionalToolTip {
            get { return ResourceManager.GetString("GeoTextEditNonDimensionalToolTip", resourceCulture); }
        }
        public static string GeoTextEditToolTip {
            get { return ResourceManager.GetString("GeoTextEditToolTip", resourceCulture); }
        }
        public static string HorizontalViewCaption {
            get { return ResourceManager.GetString("HorizontalViewCaption", resourceCulture); }
        }
        public static string InsertCaption {
            get { return ResourceManager.GetString("InsertCaption", resourceCulture); }
        }
        public static global::System.Drawing.Bitmap InsertItem_Glyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("InsertItem.Glyph", resourceCulture))); }
        }
        public static string InsertItemHint {
            get { return ResourceManager.GetString("InsertItemHint", resourceCulture); }
        }
        public static string InsertRowCaption {
            get { return ResourceManager.GetString("InsertRowCaption", resourceCulture); }
        }
        public static string InsertselectedobjectCaption {
            get { return ResourceManager.GetString("InsertselectedobjectCaption", resourceCulture); }
        }
        public static string InValidMessage {
            get { return ResourceManager.GetString("InValidMessage", resourceCulture); }
        }
        public static string LevelPrefrenceCaption {
            get { return ResourceManager.GetString("LevelPrefrenceCaption", resourceCulture); }
        }
        public static string ListInValidMessage {
            get { return ResourceManager.GetString("ListInValidMessage", resourceCulture); }
        }
        public static string ListTemplateBarCaption {
            get { return ResourceManager.GetString("ListTemplateBarCaption", resourceCulture); }
        }
        public static string Materials {
            get { return ResourceManager.GetString("Materials", resourceCulture); }
        }
        public static string MenuColumnBestFit {
            get { return ResourceManager.GetString("MenuColumnBestFit", resourceCulture); }
        }
        public static string MenuColumnBestFitAllColumns {
            get { return ResourceManager.GetString("MenuColumnBestFitAllColumns", resourceCulture); }
        }
        public static string MenuColumnClearFilter {
            get { return ResourceManager.GetString("MenuColumnClearFilter", resourceCulture); }
        }
        public static string MenuColumnClearSorting {
            get { return ResourceManager.GetString("MenuColumnClearSorting", resourceCulture); }
        }
        public static string MenuColumnColumnCustomization {
            get { return ResourceManager.GetString("MenuColumnColumnCustomization", resourceCulture); }
        }
        public static string MenuColumnFilterEditor {
            get { return ResourceManager.GetString("MenuColumnFilterEditor", resourceCulture); }
        }
        public static string MenuColumnGroup {
            get { return ResourceManager.GetString("MenuColumnGroup", resourceCulture); }
        }
        public static string MenuColumnGroupBox {
            get { return ResourceManager.GetString("MenuColumnGroupBox", resourceCulture); }
        }
        public static string MenuColumnSortAscending {
            get { return ResourceManager.GetString("MenuColumnSortAscending", resourceCulture); }
        }
        public static string MenuColumnSortDescending {
            get { return ResourceManager.GetString("MenuColumnSortDescending", resourceCulture); }
        }
        public static string MoveDownButtonCaption {
            get { return ResourceManager.GetString("MoveDownButtonCaption", resourceCulture); }
        }
        public static string MoveDownCaption {
            get { return ResourceManager.GetString("MoveDownCaption", resourceCulture); }
        }
        public static string MoveDownHint {
            get { return ResourceManager.GetString("MoveDownHint", resourceCulture); }
        }
        public static global::System.Drawing.Bitmap MoveDownPopUpBarButton_Glyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("MoveDownPopUpBarButton.Glyph", resourceCulture))); }
        }
        public static global::System.Drawing.Bitmap MoveUpButton_Glyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("MoveUpButton.Glyph", resourceCulture))); }
        }
        public static string MoveUpButtonCaption {
            get { return ResourceManager.GetString("MoveUpButtonCaption", resourceCulture); }
        }
        public static string MoveupCaption {
            get { return ResourceManager.GetString("MoveupCaption", resourceCulture); }
        }
        public static string MoveupHint {
            get { return ResourceManager.GetString("MoveupHint", resourceCulture); }
        }
        public static string NameCaption {
            get { return ResourceManager.GetString("NameCaption", resourceCulture); }
        }
        public static string NoItemtoDeleteCaption {
            get { return ResourceManager.GetString("NoItemtoDeleteCaption", resourceCulture); }
        }
        public static string NoObjectDeleted {
            get { return ResourceManager.GetString("NoObjectDeleted", resourceCulture); }
        }
        public static string NoRowSelected {
            get { return ResourceManager.GetString("NoRowSelected", resourceCulture); }
        }
        public static string OKCaption {
            get { return ResourceManager.GetString("OKCaption", resourceCulture); }
        }
        public static byte[] Pan {
            get { return ((byte[])(ResourceManager.GetObject("Pan", resourceCulture))); }
        }
        public static byte[] PanMove {
            get { return ((byte[])(ResourceManager.GetObject("PanMove", resourceCulture))); }
        }
        public static string PasteCaption {
            get { return ResourceManager.GetString("PasteCaption", resourceCulture); }
        }
        public static global::System.Drawing.Bitmap PasteItem_Glyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PasteItem.Glyph", resourceCulture))); }
        }
        public static string PasteItemHint {
            get { return ResourceManager.GetString("PasteItemHint", resourceCulture); }
        }
        public static global::System.Drawing.Bitmap Preferences_Glyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Preferences.Glyph", resourceCulture))); }
        }
        public static string PreferencesFormText {
            get { return ResourceManager.GetString("PreferencesFormText", resourceCulture); }
        }
        public static string PrintCaption {
            get { return ResourceManager.GetString("PrintCaption", resourceCulture); }
        }
        public static string ProjectDescriptionCaption {
            get { return ResourceManager.GetString("ProjectDescriptionCaption", resourceCulture); }
        }
        public static global::System.Drawing.Bitmap Rename_Glyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Rename.Glyph", resourceCulture))); }
        }
        public static string RenameCaption {
            get { return ResourceManager.GetString("RenameCaption", resourceCulture); }
        }
        public static string RenameFormCaption {
            get { return ResourceManager.GetString("RenameFormCaption", resourceCulture); }
        }
        public static string RenameItemHint {
            get { return ResourceManager.GetString("RenameItemHint", resourceCulture); }
        }
        public static string RenameselectedobjectCaption {
            get { return ResourceManager.GetString("RenameselectedobjectCaption", resourceCulture); }
        }
        public static string SelectedRow {
            get { return ResourceManager.GetString("SelectedRow", resourceCulture); }
        }
        public static string SelectOrRowCaption {
            get { return ResourceManager.GetString("SelectOrRowCaption", resourceCulture); }
        }
        public static global::System.Drawing.Bitmap Showallcolumnsbutton_Glyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Showallcolumnsbutton.Glyph", resourceCulture))); }
        }
        public static string ShowallcolumnsCaption {
            get { return ResourceManager.GetString("ShowallcolumnsCaption", resourceCulture); }
        }
        public static string ShowallcolumnsHint {
            get { return ResourceManager.GetString("ShowallcolumnsHint", resourceCulture); }
        }
        public static string ShowBestColumnFitCaption {
            get { return ResourceManager.GetString("ShowBestColumnFitCaption", resourceCulture); }
        }
        public static string TitleCaption1 {
            get { return ResourceManager.GetString("TitleCaption1", resourceCulture); }
        }
        public static string TitleCaption2 {
            get { return ResourceManager.GetString("TitleCaption2", resourceCulture); }
        }
        public static string TitleCaption3 {
            get { return ResourceManager.GetString("TitleCaption3", resourceCulture); }
        }
        public static string UnitCategory {
            get { return ResourceManager.GetString("UnitCategory", resourceCulture); }
        }
        public static string UnitType {
            get { return ResourceManager.GetString("UnitType", resourceCulture); }
        }
        public static global::System.Drawing.Bitmap UpArrow {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("UpArrow", resourceCulture))); }
        }
        public static string UserUnitIndex {
            get { return ResourceManager.GetString("UserUnitIndex", resourceCulture); }
        }
        public static string ValidateCaption {
            get { return ResourceManager.GetString("ValidateCaption", resourceCulture); }
        }
        public static string ValidateItemHint {
            get { return ResourceManager.GetString("ValidateItemHint", resourceCulture); }
        }
        public static global::System.Drawing.Bitmap Validation {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Validation", resourceCulture))); }
        }
        public static string ValueCaption {
            get { return ResourceManager.GetString("ValueCaption", resourceCulture); }
        }
        public static string VericalViewCaption {
            get { return ResourceManager.GetString("VericalViewCaption", resourceCulture); }
        }
        public static global::System.Drawing.Bitmap Warning {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Warning", resourceCulture))); }
        }
        public static string XValueNotIncreasing {
            get { return ResourceManager.GetString("XValueNotIncreasing", resourceCulture); }
        }
        public static string ZoomtoExtentsCaption {
            get { return ResourceManager.GetString("ZoomtoExtentsCaption", resourceCulture); }
        }
        public static string NoData {
            get { return ResourceManager.GetString("NoData", resourceCulture); }
        }
        public static global::System.Drawing.Bitmap SplitHorizontal {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("SplitHorizontal", resourceCulture))); }
        }
        public static global::System.Drawing.Bitmap SplitVertical {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("SplitVertical", resourceCulture))); }
        }
        public static string Version {
            get { return ResourceManager.GetString("Version", resourceCulture); }
        }
    }
}
