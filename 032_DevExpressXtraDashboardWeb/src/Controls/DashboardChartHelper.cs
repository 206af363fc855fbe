/*
 * Converts chart view-model series into flat JSChartSeriesInfo records, appended to one list in
 * pane order and then in series order. The pane overload names the panes and passes each pane's
 * series to the same per-series fill that the bare-list overload uses. That fill sets data
 * members, pane name, client series type, title, tag and point visibility.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using DevExpress.DashboardCommon.Native;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.XtraDashboard.Web.Native;

namespace DevExpress.XtraDashboard.Web.Controls {
	public static class DashboardChartHelper {
		public const JSChartSeriesType DefaultChartSeriesType = JSChartSeriesType.Area;
		/// <summary>
		/// Several view-model kinds collapse to one client kind: step variants map to their plain
		/// line or area forms, stacked and full-stacked spline areas both become SplineArea, and
		/// HighLowClose becomes Stock. Any kind not listed falls back to DefaultChartSeriesType,
		/// which is Area.
		/// </summary>
		public static JSChartSeriesType GetSeriesType(ChartSeriesViewModelType viewSeriesType) {
			switch(viewSeriesType) {
				case ChartSeriesViewModelType.Bar:
					return JSChartSeriesType.Bar;
				case ChartSeriesViewModelType.StackedBar:
					return JSChartSeriesType.StackedBar;
				case ChartSeriesViewModelType.FullStackedBar:
					return JSChartSeriesType.FullStackedBar;
				case ChartSeriesViewModelType.Scatter:
					return JSChartSeriesType.Scatter;
				case ChartSeriesViewModelType.StepLine:
					return JSChartSeriesType.Line;
				case ChartSeriesViewModelType.StackedStepLine:
					return JSChartSeriesType.StackedLine;
				case ChartSeriesViewModelType.FullStackedStepLine:
					return JSChartSeriesType.FullStackedLine;
				case ChartSeriesViewModelType.Line:
					return JSChartSeriesType.Line;
				case ChartSeriesViewModelType.SplineLine:
					return JSChartSeriesType.Spline;
				case ChartSeriesViewModelType.StepArea:
					return JSChartSeriesType.Area;
				case ChartSeriesViewModelType.StackedStepArea:
					return JSChartSeriesType.StackedArea;
				case ChartSeriesViewModelType.FullStackedStepArea:
					return JSChartSeriesType.FullStackedArea;
				case ChartSeriesViewModelType.Area:
					return JSChartSeriesType.Area;
				case ChartSeriesViewModelType.SplineArea:
					return JSChartSeriesType.SplineArea;
				case ChartSeriesViewModelType.StackedSplineArea:
					return JSChartSeriesType.SplineArea;
				case ChartSeriesViewModelType.FullStackedSplineArea:
					return JSChartSeriesType.SplineArea;
				case ChartSeriesViewModelType.RangeBar:
					return JSChartSeriesType.RangeBar;
				case ChartSeriesViewModelType.RangeArea:
					return JSChartSeriesType.RangeArea;
				case ChartSeriesViewModelType.CandleStick:
					return JSChartSeriesType.CandleStick;
				case ChartSeriesViewModelType.Stock:
					return JSChartSeriesType.Stock;
				case ChartSeriesViewModelType.Doughnut:
					return JSChartSeriesType.Doughnut;
				case ChartSeriesViewModelType.Pie:
					return JSChartSeriesType.Pie;
				case ChartSeriesViewModelType.HighLowClose:
					return JSChartSeriesType.Stock;
				default:
					return DefaultChartSeriesType;
			}
		}
		public static List<JSChartSeriesInfo> GetSeriesInfo(CultureInfo culture, IList<ChartPaneViewModel> panes) {
			List<JSChartSeriesInfo> list = new List<JSChartSeriesInfo>();
			FillSeriesInfo(culture, panes, list);
			return list;
		}
		public static List<JSChartSeriesInfo> GetSeriesInfo(CultureInfo culture, IList<ChartSeriesViewModel> seriesList) {
			List<JSChartSeriesInfo> list = new List<JSChartSeriesInfo>();
			// A bare series list has no pane, so the pane name is empty and the series-name suffix
			// on titles is never applied.
			FillSeriesInfo(culture, seriesList, list, null, string.Empty);
			return list;
		}
		static void FillSeriesInfo(CultureInfo culture, IList<ChartPaneViewModel> panes, List<JSChartSeriesInfo> list) {
			int paneIndex = 0;
			int panesCount = panes.Count;
			foreach(ChartPaneViewModel paneModel in panes) {
				paneIndex++;
				// Panes are named only when there is more than one: three panes give pane1, pane2
				// and pane3, while a single pane gets an empty name. The index is incremented
				// before use, so numbering starts at 1.
				string paneName = panesCount > 1 ? "pane" + paneIndex.ToString() : string.Empty;
				List<ChartSeriesViewModel> seriesList = new List<ChartSeriesViewModel>();
				foreach(ChartSeriesViewModel series in paneModel.Series) {
					seriesList.Add(series);
				}
				FillSeriesInfo(culture, seriesList, list, paneModel, paneName);
			}
		}
		static void FillSeriesInfo(CultureInfo culture, IList<ChartSeriesViewModel> seriesList, List<JSChartSeriesInfo> list, ChartPaneViewModel paneViewModel, string paneName) {
			foreach(ChartSeriesViewModel series in seriesList) {
				JSChartSeriesInfo info = new JSChartSeriesInfo();
				info.DataMembers = series.DataMembers;
				info.PaneName = paneName;
				info.SeriesType = GetSeriesType(series.SeriesType);
				IList seriesSelectionValues = series.SelectionValues;
				// The name, or "Series" when it is null or empty, is the title only when the
				// series has no selection values. Otherwise the title comes from formatting those
				// values with their formats in the given culture, and the tag is built from the
				// same values.
				string title = string.IsNullOrEmpty(series.Name) ? "Series" : series.Name;
				if(seriesSelectionValues != null) {
					info.Tag = TagValuesProvider.GetTagValue(seriesSelectionValues);
					title = new ElementTitleFormatter(culture, series.SelectionValues, series.SelectionValueFormats).Title;
					// With the pane flag set, a title such as North becomes North - Sales, and the
					// series name is appended even when it is empty.
					if(paneViewModel != null && paneViewModel.SpecifySeriesTitlesWithSeriesName)
						title = string.Format("{0} - {1}", title, series.Name);
				}
				info.Title = title;
				// Scatter series always show points; other kinds show them only when point markers
				// are enabled.
				info.PointVisible = series.SeriesType == ChartSeriesViewModelType.Scatter || series.ShowPointMarkers;
				list.Add(info);
			}
		}
	}
}
