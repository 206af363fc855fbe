/*
 * Builds a pie-chart widget set that shows one pie per series of the view model.
 * OnBeforeGetJsScript fills pieSeries, and InitProperties then hands it to the client as the data
 * source, so the first must run before the second. Each pie holds one series description whose
 * points come from the shared item data source. A point's x comes from ChartDataCreator, its y
 * from the series' first data member, and its tag from the selection data members. Multiple
 * selection mode makes whole pies taggable and selectable, while Single mode wires a point-click
 * handler for master filtering or drill-down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Data;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Localization;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.Web.ASPxClasses.Internal;
using DevExpress.XtraDashboard.Web.Controls;
using DevExpress.XtraDashboard.Web.Native;

namespace DevExpress.XtraDashboard.Web.Rendering {
    [ToolboxItem(false)]
    public class ASPxDashboardPiesViewer : ASPxDashboardWidgetsViewer {
        readonly PieDashboardItemViewModel viewModel;
        /// <summary>
        /// Null until OnBeforeGetJsScript runs.
        /// </summary>
        IList pieSeries;

        /// <summary>
        /// Pie-level selection applies only in Multiple mode. Single mode is handled per point.
        /// </summary>
        protected override bool IsItemSelectionEnabled { get { return viewModel.SelectionMode == ChartSelectionModeViewModel.Multiple; } }
        protected override string WidgetType { get { return "pieChart"; } }
        /// <summary>
        /// Also read by InitProperties to shrink the item proportions when labels are shown.
        /// </summary>
        bool LabelsVisibility { get { return viewModel.LabelContentType != PieValueType.None; } }

        public ASPxDashboardPiesViewer(IASPxDashboardViewer viewer, PieDashboardItemViewModel viewModel) : base(viewer, viewModel, viewModel.ContentDescription) {
            this.viewModel = viewModel;
        }

        protected override void OnBeforeGetJsScript() {
            base.OnBeforeGetJsScript();
            bool labelsVisible = LabelsVisibility;
            bool tooltipsVisible = viewModel.TooltipContentType != PieValueType.None;
            // Recreated on every call, so repeated script generation does not add duplicate pies.
            pieSeries = new List<JSValues>();
            foreach(var series in viewModel.Series) {
                JSValues pieItem = new JSValues();
                List<JSValues> seriesList = new List<JSValues>();
                JSValues seriesDescription = new JSValues();
                seriesList.Add(seriesDescription);
                IList selValues = series.SelectionValues;
                if(viewModel.SelectionMode == ChartSelectionModeViewModel.Multiple) {
                    if (viewModel.CanSetMasterFilter || viewModel.CanPerformDrillDown) {
                        // In Multiple mode the whole pie carries a tag built from the series'
                        // selection values.
                        pieItem["tag"] = TagValuesProvider.GetTagValue(selValues);
                    }
                    // A pie starts selected only when the clear-master-filter button is enabled
                    // and its selection values match the viewer's current selected values.
                    if (viewModel.ClearMasterFilterState == ButtonState.Enabled && AreListsEqual(selValues, Data.SelectedValues)) {
                        pieItem["isSelected"] = true;
                    }
                }
                // A series without selection values is titled by its name. Otherwise the title is
                // formatted from those values using the current culture.
                pieItem["title.text"] = selValues == null ? series.Name : new ElementTitleFormatter(Thread.CurrentThread.CurrentCulture, series.SelectionValues, series.SelectionValueFormats).Title;
                pieItem["title.font.size"] = 18;
                pieItem["series"] = seriesList;
                pieItem["legend.visible"] = false;
                pieItem["tooltip.enabled"] = tooltipsVisible;
                if(tooltipsVisible) {
                    // Only the first value format of the series is used.
                    if(series.ValueFormats != null && series.ValueFormats.Count > 0) {
                        pieItem["tooltip.format"] = DashboardFormatToJSFormat.ToJS(series.ValueFormats[0]);
                    }
                    pieItem["tooltip.customizeText"] = GetFormatLabelFunction(viewModel.TooltipContentType);
                    pieItem["tooltip.font.size"] = 14;
                }
                seriesDescription["label.visible"] = labelsVisible;
                if(labelsVisible) {
                    seriesDescription["label.connector.visible"] = true;
                    seriesDescription["label.connector.width"] = 1;
                    if(series.ValueFormats != null && series.ValueFormats.Count > 0) {
                        seriesDescription["label.format"] = DashboardFormatToJSFormat.ToJS(series.ValueFormats[0]);
                    }
                    seriesDescription["label.customizeText"] = GetFormatLabelFunction(viewModel.LabelContentType);
                }
                // "x" and "y" are the keys written into each data point below.
                seriesDescription["argumentField"] = "x";
                seriesDescription["valueField"] = "y";
                seriesDescription["point.visible"] = true;
                if (viewModel.PieType == PieType.Doughnut) {
                    seriesDescription["type"] = "doughnut";
                }
                string[] dataMembers = series.DataMembers;
                // A series with no data members gets no "data" entry.
                if(dataMembers.Length > 0) {
                    string dataMember = dataMembers[0];
                    List<JSValues> pieData = new List<JSValues>();
                    // The data source is read as an IList, and the controller is disposed as soon
                    // as the points are built.
                    using(ListSourceDataController listSource = new ListSourceDataController()) {
                        listSource.ListSource = Data.DataSource as IList;
                        string[] selectionDataMembers = viewModel.SelectionDataMembers;
                        ChartDataCreator dataCreator = new ChartDataCreator(listSource, viewModel.Argument);
                        // The row count is read once, before the loop starts.
                        for(int i = 0, count = listSource.ListSourceRowCount; i < count; i++) {
                            JSValues pieDataPoint = new JSValues();
                            pieDataPoint["x"] = dataCreator.CreateArgument(i);
                            pieDataPoint["y"] = listSource.GetRowValue(i, dataMember);
                            pieDataPoint["tag"] = TagValuesProvider.GetTagValue(listSource, selectionDataMembers, i);
                            pieData.Add(pieDataPoint);
                        }
                    }
                    seriesDescription["data"] = pieData;
                }
                // Point-level clicks are enabled only in Single mode, and only if a master filter
                // can be set or a drill-down performed.
                bool canSelectOrDrillDown = viewModel.SelectionMode == ChartSelectionModeViewModel.Single && (viewModel.CanSetMasterFilter || viewModel.CanPerformDrillDown);
                if (canSelectOrDrillDown) {
                    // The click first updates the client-side point highlight and then sends the
                    // drill-down flag, the master-filter flag, the context and the point's tag.
                    pieItem["pointClick"] = new JSONScriptValue(string.Format("function(point) {{ aspxDBVPiesViewerSelectPoints({0}, point.tag); aspxDBVSelect('{1}', '{2}', {3}, {4}, {5}, point.tag); }}",
                        GetClientJSControl(), ClientID, viewModel.Name, HtmlConvertor.ToJSON(viewModel.CanPerformDrillDown), HtmlConvertor.ToJSON(viewModel.CanSetMasterFilter), HtmlConvertor.ToJSON(viewModel.Context)));
                }
                // Selection and hover both switch between "allArgumentPoints" and "none" together.
                pieItem["commonSeriesSettings.selectionMode"] = canSelectOrDrillDown ? "allArgumentPoints" : "none";
                pieItem["commonSeriesSettings.hoverMode"] = canSelectOrDrillDown ? "allArgumentPoints" : "none";
                pieSeries.Add(pieItem);
            }
        }
        protected override void InitProperties(JSValues values) {
            base.InitProperties(values);
            values["dataSource"] = pieSeries;
            values["itemOptions.minSize.width"] = 200;
            values["itemOptions.minSize.height"] = 200;
            // A ratio of 0.75 leaves room for labels when they are visible. Otherwise it is 1.0.
            values["itemOptions.proportions"] = LabelsVisibility ? 0.75 : 1.0;
        }
        /// <summary>
        /// Single mode clears point highlights on the client. Every other mode uses the base
        /// script.
        /// </summary>
        protected override string GetClearSelectionScript() {
            if (viewModel.SelectionMode == ChartSelectionModeViewModel.Single)
                return "aspxDBVPiesViewerClearPointsSelection(" + GetClientJSControl() + ")";
            else
                return base.GetClearSelectionScript();

        }
        JSONScriptValue GetFormatLabelFunction(PieValueType valueType) {
            // The enum member's name is embedded as a string literal for the client formatter.
            return new JSONScriptValue("function(e) { return aspxDBVFormatPieLabel(e, '" + Enum.GetName(typeof(PieValueType), valueType) + "'); }");
        }
    }
}
