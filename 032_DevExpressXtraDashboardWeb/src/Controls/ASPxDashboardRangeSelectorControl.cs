/*
 * Turns a range-filter view model into the script for a client-side range selector. The
 * constructor takes the item's data source, the chart type of the first series and a client format
 * for the first argument component. FillChartDataSourceAndSeries then creates a ChartDataCreator.
 * The argument overrides read that creator and fall back to the base class while it is still null.
 * When the argument format is the date-time "year" format, the argument is treated as continuous,
 * raw row values are returned, and InitProperties snaps the ticks to steps of 1. Each selection
 * change appends a client call that carries the item name and its context.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading;
using DevExpress.Data;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.Web.ASPxClasses.Internal;
using DevExpress.XtraDashboard.Web.Native;
using DevExpress.XtraDashboard.Web.Rendering;
using JSValues = DevExpress.XtraDashboard.Web.Controls.JSValues;

namespace DevExpress.XtraDashboard.Web.Controls {
    [ToolboxItem(false)]
    public class ASPxDashboardRangeSelectorControl : ASPxJSRangeSelectorControl, IDashboardViewerItemControlCallbackEval {
        readonly RangeFilterDashboardItemViewModel viewModel;
        /// <summary>
        /// Stays null until FillChartDataSourceAndSeries runs. Until then ArgumentDataMember and
        /// GetArgument use the base class, and HasArgument is false.
        /// </summary>
        ChartDataCreator dataCreator;
        /// <summary>
        /// Set only when the argument has at least one component. While it is null, InitProperties
        /// skips every format and tick setting.
        /// </summary>
        object argumentAxisFormat;
        protected override List<JSChartSeriesInfo> SeriesInfo {
            get { return DashboardChartHelper.GetSeriesInfo(Thread.CurrentThread.CurrentCulture, viewModel.Series); }
        }
        protected override string ArgumentDataMember {
            get { return dataCreator != null ? dataCreator.SingleArgumentDataMember : base.ArgumentDataMember; }
        }
        protected override bool HasArgument {
            get { return dataCreator != null && dataCreator.HasArguments; }
        }
        /// <summary>
        /// True only for a JSClientDateTimeFormat whose format string is exactly "year".
        /// </summary>
        bool IsQualitativeArgumentEmulationRequired {
            get {
                JSClientDateTimeFormat dateTimeFormat = argumentAxisFormat as JSClientDateTimeFormat;
                return dateTimeFormat != null && dateTimeFormat.format == "year";
            }
        }
        public ASPxDashboardRangeSelectorControl(IASPxDashboardViewer viewer, RangeFilterDashboardItemViewModel viewModel) {
            this.viewModel = viewModel;
            if (viewModel != null) {
                // The data for this item name is dereferenced at once, so the viewer must return
                // non-null data for it.
                DataSource = viewer.GetDashboardItemData(viewModel.Name).DataSource;
                IList<ChartSeriesViewModel> series = viewModel.Series;
                if (series != null && series.Count > 0) {
                    // Only the first series decides the chart type used for the whole selector.
                    ChartSeriesType = DashboardChartHelper.GetSeriesType(series[0].SeriesType);
                }
                if (viewModel.Argument != null && viewModel.Argument.Components.Count > 0) {
                    argumentAxisFormat = DashboardFormatToJSFormat.ToJS(viewModel.Argument.Components[0].Format);
                }
            }
            UseClientCulture = true;
        }
        protected override bool IsQualitativeArgument(ListSourceDataController listSource) {
            if (IsQualitativeArgumentEmulationRequired)
                return false;
            return dataCreator != null ? dataCreator.IsQualitativeArgument : base.IsQualitativeArgument(listSource);
        }
        protected override object GetArgument(ListSourceDataController listSource, int rowIndex) {
            if (IsQualitativeArgumentEmulationRequired) {
                // With year emulation the raw value of the argument column is returned instead of
                // the creator's argument, which matches IsQualitativeArgument returning false.
                return listSource.GetRowValue(rowIndex, ArgumentDataMember);
            }
            return dataCreator != null ? dataCreator.CreateArgument(rowIndex) : base.GetArgument(listSource, rowIndex);
        }
        protected override void FillChartDataSourceAndSeries(ListSourceDataController listSource) {
            // Assigned before the base call, because the argument overrides read this field and
            // would otherwise fall back to the base class.
            dataCreator = new ChartDataCreator(listSource, viewModel.Argument);
            base.FillChartDataSourceAndSeries(listSource);
        }
        protected override MinMaxValues GetStartEndValuesFromDataSource(ListSourceDataController listSource, DataColumnInfo argumentColumn) {
            // Uses only the first and last rows instead of scanning, so the range is correct only
            // when rows are ordered by argument.
            return new MinMaxValues(listSource.GetRowValue(0, argumentColumn), listSource.GetRowValue(listSource.ListSourceRowCount - 1, argumentColumn));
        }
        protected override void GetSelectedRangeChangedBody(StringBuilder sb) {
            base.GetSelectedRangeChangedBody(sb);
            // Runs after the base body, with the item's context serialized to JSON as an argument.
            sb.AppendLine(string.Format("aspxDBVSelect('{0}', '{1}', false, true, {2}, data);", ClientID, viewModel.Name, HtmlConvertor.ToJSON(viewModel.Context)));
        }
        protected override void InitProperties(JSValues values) {
            base.InitProperties(values);
            if (argumentAxisFormat != null) {
                values["scale.label.format"] = argumentAxisFormat;
                values["sliderMarker.format"] = argumentAxisFormat;
                // Year emulation forces a unit of 1, so years 2010 to 2014 get a tick on each
                // year. Otherwise the unit comes from the argument and may be null, which leaves
                // the scale untouched.
                object presentationUnit = IsQualitativeArgumentEmulationRequired ? (object)1 : DashboardFormatToJSFormat.ToPresentationUnit(viewModel.Argument);
                if (presentationUnit != null) {
                    values["scale.minorTickInterval"] = presentationUnit;
                    values["scale.majorTickInterval"] = presentationUnit;
                    values["scale.showMinorTicks"] = false;
                    values["behavior.snapToTicks"] = true;
                }
            }
            // The margins are applied whether or not a format exists.
            values["margin.top"] = 10;
            values["margin.bottom"] = 15;
        }
        /// <summary>
        /// The callback evaluation is the full control script.
        /// </summary>
        object IDashboardViewerItemControlCallbackEval.GetCallbackEval() {
            return GetJSScript();
        }
    }
}
