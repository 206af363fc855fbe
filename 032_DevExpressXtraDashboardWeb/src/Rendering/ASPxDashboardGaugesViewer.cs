/*
 * Renders a gauge dashboard item for the web by filling JSValues option paths that a client widget
 * reads. WidgetType chooses between the linear and circular widgets from the view model's
 * ViewType. InitProperties sets item-level size and aspect proportions. SetProperties fills each
 * record's geometry, scale, needle, target marker and delta indicator. Each of these members casts
 * the inherited ViewModel to GaugeDashboardItemViewModel, and SetProperties reads record data from
 * a ListSourceDataController through that view model's data member names.
 */
using DevExpress.XtraDashboard.Native;
using DevExpress.XtraDashboard.Web;
using DevExpress.Data;
using System;
using System.Web;
using System.ComponentModel;
using DevExpress.XtraCharts.Native;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.XtraDashboard.Web.Data;
using System.Globalization;
using System.Threading;
using DevExpress.DashboardCommon;
using DevExpress.XtraDashboard.Web.Controls;
using DevExpress.DashboardCommon.Native;
using DevExpress.Utils;
using DevExpress.XtraDashboard.Web.Native;
namespace DevExpress.XtraDashboard.Web.Rendering
{
    [ToolboxItem(false)]
    public class ASPxDashboardGaugesViewer : ASPxDashboardKpiViewer
    {
        protected override string WidgetType
        {
            get
            {
                GaugeDashboardItemViewModel viewModel = (GaugeDashboardItemViewModel)ViewModel;
                // Only the two linear view types map to the linear widget; every other ViewType
                // falls through to the circular widget.
                switch (viewModel.ViewType)
                {
                    case GaugeViewType.LinearHorizontal:
                    case GaugeViewType.LinearVertical:
                        return "lineargauge";
                    default:
                        return "circulargauge";
                }
            }
        }
        public ASPxDashboardGaugesViewer(IASPxDashboardViewer viewer, GaugeDashboardItemViewModel viewModel) : base(viewer, viewModel)
        {
        }
        protected override void InitProperties(JSValues values)
        {
            base.InitProperties(values);
            values["itemOptions.minSize.width"] = 150;
            values["itemOptions.minSize.height"] = 150;
            GaugeDashboardItemViewModel viewModel = (GaugeDashboardItemViewModel)ViewModel;
            // Proportions depend on the shape: 0.85 for a half circle, 1.25 for quarters, 1 for
            // full and three-quarter circles, 1.5 for vertical and 0.5 for horizontal linear
            // gauges. A view type not listed here leaves the key unset.
            switch (viewModel.ViewType)
            {
                case GaugeViewType.CircularHalf:
                    values["itemOptions.proportions"] = 0.85;
                    break;
                case GaugeViewType.CircularQuarterRight:
                case GaugeViewType.CircularQuarterLeft:
                    values["itemOptions.proportions"] = 1.25;
                    break;
                case GaugeViewType.CircularFull:
                case GaugeViewType.CircularThreeFourth:
                    values["itemOptions.proportions"] = 1;
                    break;
                case GaugeViewType.LinearVertical:
                    values["itemOptions.proportions"] = 1.5;
                    break;
                case GaugeViewType.LinearHorizontal:
                    values["itemOptions.proportions"] = 0.5;
                    break;
            }
        }
        protected override void SetProperties(ListSourceDataController listSource, int recordIndex, DevExpress.XtraDashboard.Web.Controls.JSValues values, string indicatorType, bool isPositive)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            GaugeDashboardItemViewModel viewModel = (GaugeDashboardItemViewModel)ViewModel;
            // The record's element id column holds an int index into Gauges, which picks the gauge
            // whose range and format apply to this record.
            GaugeViewModel gauge = viewModel.Gauges[(int)listSource.GetRowValue(recordIndex, viewModel.ElementIdDataMember)];
            // Five label divisions by default; the full circle uses six, and this count only
            // affects the tick interval computed below.
            int labelsCount = 5;
            values["preset"] = "preset2";
            switch (viewModel.ViewType)
            {
                case GaugeViewType.CircularHalf:
                    values["geometry.startAngle"] = 180;
                    values["geometry.endAngle"] = 0;
                    break;
                case GaugeViewType.CircularQuarterLeft:
                    values["geometry.startAngle"] = 180;
                    values["geometry.endAngle"] = 90;
                    break;
                case GaugeViewType.CircularQuarterRight:
                    values["geometry.startAngle"] = 90;
                    values["geometry.endAngle"] = 0;
                    break;
                case GaugeViewType.CircularThreeFourth:
                    values["geometry.startAngle"] = 220;
                    values["geometry.endAngle"] = 320;
                    break;
                case GaugeViewType.CircularFull:
                    values["geometry.startAngle"] = 240;
                    values["geometry.endAngle"] = 300;
                    labelsCount = 6;
                    break;
                case GaugeViewType.LinearVertical:
                    values["geometry.orientation"] = "vertical";
                    break;
                case GaugeViewType.LinearHorizontal:
                    values["geometry.orientation"] = "horizontal";
                    break;
            }

            GaugeRangeViewModel range = gauge.Range;
            double minValue = range.MinRangeValue;
            object maxValue = range.MaxRangeValue;

            values["scale.startValue"] = minValue;
            values["scale.endValue"] = maxValue;

            values["needles[0].value"] = listSource.GetRowValue(recordIndex, viewModel.ActualValueDataMember);
            // The target marker is only added when the record's single-value flag is false, so a
            // single-value gauge shows just the needle.
            if (!(bool)listSource.GetRowValue(recordIndex, viewModel.SingleValueDataMember))
            {
                values["markers[0].value"] = listSource.GetRowValue(recordIndex, viewModel.TargetValueDataMember);
            }
            // The indicator text is the record's value formatted with the gauge's ValueFormat
            // under the current thread culture, while IgnoreDeltaColor sets useDefaultColor.
            values["indicator"] = new JSONDelta()
            {
                type = indicatorType,
                hasPositiveMeaning = isPositive,
                text = new JSONDeltaText()
                {
                    value = NumericFormatter.CreateInstance(culture, gauge.ValueFormat).Format(listSource.GetRowValue(recordIndex, viewModel.ValueDataMember)),
                    useDefaultColor = gauge.IgnoreDeltaColor
                }
            };

            double range2 = (double)maxValue - (double)minValue;
            // An empty or inverted range skips explicit ticks, so no zero or negative interval
            // reaches the widget.
            if (range2 > 0)
            {
                double tickInterval = range2 / labelsCount;
                // Dividing by 100, rounding to two decimals and multiplying back rounds to the
                // nearest whole unit: a 0..1000 range gives 200 and stays 200, while a 0..7 range
                // gives 1.4, which becomes 1.
                tickInterval = Math.Round(tickInterval / 100, 2) * 100;
                // A range too small for one unit per division, such as 0..2 giving 0.4 and then 0,
                // sets nothing here, so the widget keeps its automatic tick arrangement.
                if (tickInterval > 0)
                {
                    values["scale.majorTick.tickInterval"] = tickInterval;
                    values["scale.majorTick.useTicksAutoArrangement"] = false;
                }
            }

            // Scale labels always use the default client numeric format, independent of the
            // gauge's ValueFormat used for the indicator text.
            values["scale.label.format"] = JSClientNumericFormat.DefaultJSClientNumericFormat;
            values["scale.label.indentFromTick"] = 10;
        }
    }
}
