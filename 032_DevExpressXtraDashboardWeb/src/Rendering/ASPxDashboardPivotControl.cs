/*
 * Hosts an ASPxPivotGrid for a pivot dashboard item. The constructor sets the thread culture from
 * the request's first user language, then configures the grid, adds fields and assigns the data
 * source. OnLoad binds the data, and CreateControlHierarchy adds the grid as the only child. Data
 * fields get a name suffix, and OnCustomCellValue strips it to look up a precomputed total by
 * measure, column level and row level. The display-text handlers format cell and field values with
 * the view model's formats and substitute labels for Others and empty values. Callback results
 * come straight from the grid.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.DashboardCommon.Localization;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.Utils;
using DevExpress.Web.ASPxClasses;
using DevExpress.Web.ASPxPivotGrid;
using DevExpress.XtraDashboard.Web.Server;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraDashboard.Web.Native;

namespace DevExpress.XtraDashboard.Web.Rendering {

    [ToolboxItem(false)]
    public class ASPxDashboardPivotControl : ASPxWebControl, IDashboardViewerItemControlCallbackResult {
        /// <summary>
        /// Appended to every data-area field name in AddFields and stripped in OnCustomCellValue,
        /// so both places depend on this value.
        /// </summary>
        const string DataFieldDataMemberEmptySuffix = "_empty";
        readonly PivotDashboardItemViewModel viewModel;
        readonly IASPxDashboardViewer viewer;
        ASPxPivotGrid pivotGrid;
        protected PivotDashboardItemViewModel ViewModel {
            get { return viewModel; }
        }
        protected IASPxDashboardViewer Viewer {
            get { return viewer; }
        }
        public ASPxDashboardPivotControl(IASPxDashboardViewer viewer, PivotDashboardItemViewModel item) {
            viewModel = item;
            this.viewer = viewer;
            HttpContext currentContext = HttpContext.Current;
            if(currentContext != null) {
                // UserLanguages can be null, and only the first entry is tried.
                string[] langs = currentContext.Request.UserLanguages;
                if(langs != null) {
                    try {
                        // If the entry is missing or is not a valid culture, the exception is
                        // swallowed and the current culture stays. The culture set here is the one
                        // the formatters read later.
                        Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(langs[0]);
                    } catch { }
                }
            }
            // The order matters: properties and event handlers first, then the fields, then the
            // data source. Binding waits until OnLoad.
            pivotGrid = new ASPxPivotGrid();
            SetupProperties(pivotGrid);
            CreateColumns(pivotGrid);
            SetDataSource(pivotGrid);
        }
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            pivotGrid.DataBind();
        }
        protected override void CreateControlHierarchy() {
            base.CreateControlHierarchy();
            Controls.Add(pivotGrid);
        }
        protected override string GetClientObjectClassName() {
            return "ASPxClientDashboardPivotControl";
        }
        protected override bool HasClientInitialization() {
            return true;
        }
        protected override void PrepareControlHierarchy() {
            base.PrepareControlHierarchy();
            Style[HtmlTextWriterStyle.Overflow] = "auto";
            Style[HtmlTextWriterStyle.Width] = "100%";
            Style[HtmlTextWriterStyle.Display] = "block";
            Style["float"] = "left";
        }
        protected virtual void SetupProperties(ASPxPivotGrid pivotGrid) {
            pivotGrid.ID = "pgc";
            // No row cache and no view state, so each request rebuilds the grid from the view
            // model.
            pivotGrid.EnableRowsCache = false;
            pivotGrid.EnableViewState = false;
            pivotGrid.OptionsView.ShowColumnHeaders = false;
            pivotGrid.OptionsView.ShowRowHeaders = false;
            pivotGrid.OptionsView.ShowDataHeaders = false;
            pivotGrid.OptionsView.ShowFilterHeaders = false;
            pivotGrid.OptionsCustomization.AllowCustomizationForm = false;
            pivotGrid.OptionsCustomization.AllowPrefilter = false;
            pivotGrid.Width = Unit.Percentage(100);
            pivotGrid.CustomCellValue += OnCustomCellValue;
            pivotGrid.CustomCellDisplayText += OnCustomCellDisplayText;
            pivotGrid.FieldValueDisplayText += pivotGrid_FieldValueDisplayText;
        }
        void OnCustomCellValue(object sender, PivotCellValueEventArgs e) {
            // Cells with no data field are left with the grid's own value.
            if (e.DataField == null) {
                return;
            }
            // A grand-total position gets level -1, and any other position gets its field's area
            // index. For example, a cell in the row grand total under the second column field
            // gives rowLevel -1 and columnLevel 1.
            int rowLevel = GetLevel(e.RowValueType, e.RowField);
            int columnLevel = GetLevel(e.ColumnValueType, e.ColumnField);
            string rawMeasureDataMember = e.DataField.FieldName;
            // Removes the suffix, so "Sales_empty" becomes "Sales".
            rawMeasureDataMember = rawMeasureDataMember.Substring(0, rawMeasureDataMember.Length - DataFieldDataMemberEmptySuffix.Length);
            string propertyName = string.Format(PivotMeasureTotalValuesPropertyDescriptor.PropertyNameFormatString, rawMeasureDataMember, columnLevel, rowLevel);
            PivotDrillDownDataSource dataSource = e.CreateDrillDownDataSource();
            // The precomputed total is read from row 0 of the drill-down source. If that source is
            // null, the value is left unchanged.
            if (dataSource != null)
                e.Value = dataSource.GetValue(0, propertyName);
        }
        void OnCustomCellDisplayText(object sender, PivotCellDisplayTextEventArgs e) {
            PivotGridField field = e.DataField;
            if (field != null) {
                // The data field's AreaIndex indexes Values, which relies on AddFields adding data
                // fields in the same order as Values.
                ValueFormatViewModel formatViewModel = viewModel.Values[field.AreaIndex].Format;
                FormatterBase formatter = CreateFormatter(formatViewModel);
                e.DisplayText = formatter.Format(e.Value);
            }
        }
        void pivotGrid_FieldValueDisplayText(object sender, PivotFieldDisplayTextEventArgs e) {
            PivotGridField field = e.Field;
            if (field != null && field.Area != PivotArea.DataArea) {
                // Column fields take their format from Columns and row fields from Rows, both
                // indexed by AreaIndex.
                ValueFormatViewModel formatViewModel = (field.Area == PivotArea.ColumnArea) ? viewModel.Columns[field.AreaIndex].Format : viewModel.Rows[field.AreaIndex].Format;
                FormatterBase formatter = CreateFormatter(formatViewModel);
                object value = e.Value;
                // The Others check comes before the null check, and both return before the
                // formatter is used.
                if (Helper.IsPivotGridOthersValue(value)) {
                    e.DisplayText = DashboardLocalizer.GetString(DashboardStringId.PivotRow_Others);
                    return;
                }
                if (Helper.IsDashboardNullValue(value) || value == null) {
                    e.DisplayText = DashboardLocalizer.GetString(DashboardStringId.PivotRow_Empty);
                    return;
                }
                e.DisplayText = formatter.Format(value);
            }
        }
        /// <summary>
        /// A numeric format wins over a date-time format. With neither, values are formatted as
        /// plain strings.
        /// </summary>
        FormatterBase CreateFormatter(ValueFormatViewModel valueViewModel) {
            FormatterBase res;
            if (valueViewModel.NumericFormat != null) {
                res = NumericFormatter.CreateInstance(Thread.CurrentThread.CurrentCulture, valueViewModel.NumericFormat);
            } else if (valueViewModel.DateTimeFormat != null) {
                res = DateTimeFormatter.CreateInstance(Thread.CurrentThread.CurrentCulture, valueViewModel.DateTimeFormat);
            } else {
                res = new StringFormatter();
            }
            return res;
        }
        int GetLevel(PivotGridValueType valueType, PivotGridField field) {
            // For a non-grand-total value, field must be non-null, or reading AreaIndex throws.
            return valueType == PivotGridValueType.GrandTotal ? -1 : field.AreaIndex;
        }
        protected override bool LoadPostData(NameValueCollection postCollection) {
            // During a viewer callback this returns true without consulting the base class.
            return Viewer.IsViewerCallback || base.LoadPostData(postCollection);
        }
        protected virtual void CreateColumns(ASPxPivotGrid pivotGrid) {
            if (ViewModel != null) {
                AddFields(pivotGrid, ViewModel.Columns, PivotArea.ColumnArea);
                AddFields(pivotGrid, ViewModel.Rows, PivotArea.RowArea);
                AddFields(pivotGrid, ViewModel.Values, PivotArea.DataArea);
            }
        }
        protected virtual void AddFields(ASPxPivotGrid pivotGrid, System.Collections.Generic.IList<PivotColumnViewModel> fields, PivotArea area) {
            if (fields == null)
                return;
            foreach (var measure in fields) {
                // A data-area member "Sales" becomes "Sales_empty". Row and column names stay
                // unchanged.
                string fieldName = measure.DataMember + (area == PivotArea.DataArea ? DataFieldDataMemberEmptySuffix : string.Empty);
                PivotGridField field = pivotGrid.Fields.Add(fieldName, area);
                field.Caption = measure.Caption;
            }
        }
        protected virtual void SetDataSource(ASPxPivotGrid pivotGrid) {
            DashboardServerData data = Viewer.GetDashboardItemData(ViewModel.Name);
            // When there is no data for the item, the grid is left without a data source.
            if (data != null) {
                pivotGrid.DataSource = data.DataSource;
            }
        }
        object IDashboardViewerItemControlCallbackResult.GetCallbackResult() {
            ICallbackEventHandler eventHandler = pivotGrid;
            // Returns an empty string only when pivotGrid is null. Otherwise the grid produces the
            // callback result.
            return eventHandler == null ? string.Empty : eventHandler.GetCallbackResult();
        }
        protected override HtmlTextWriterTag TagKey {
            get { return HtmlTextWriterTag.Div; }
        }
        protected override bool HasRootTag() {
            return true;
        }
    }
}
