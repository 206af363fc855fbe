/*
 * Plots the time series of a selected location job as a DevExpress line chart and marks the
 * current view time on it. Both handlers listen to the static DataEventPublisher. A selected or
 * changed LocationJob rebuilds every series through UpdateTimeSerieChart. A changed
 * LocationJobSymbol only moves the vertical current-time line. The water level series is drawn
 * against a secondary Y axis, while the stability and piping series use the primary safety-factor
 * axis.
 */
using System;
using System.Drawing;
using DevExpress.XtraCharts;
using Quarovan.Dam.Data;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;

namespace Quarovan.Dam.Forms
{
    /// <summary>
    /// Location chart
    /// </summary>
    public partial class LocationChart : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Holds the last time taken from a LocationJobSymbol; it starts at today's date and is
        /// used only to place the current-time line.
        /// </summary>
        private DateTime currentView = DateTime.Today;
        /// <summary>
        /// Constructor
        /// </summary>
        public LocationChart()
        {
            InitializeComponent();

            DataEventPublisher.OnSelectionChanged += DataEventPublisher_OnSelectionChanged;
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            // The publisher events are static, so unsubscribing on Disposed stops them from
            // keeping the control alive and calling into a disposed chart.
            Disposed += (s, args) =>
            {
                DataEventPublisher.OnSelectionChanged -= DataEventPublisher_OnSelectionChanged;
                DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
            };
        }

        /// <summary>
        /// Select a locationjob
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataEventPublisher_OnSelectionChanged(object sender, PublishEventArgs e)
        {
            if (sender is LocationJob)
            {
                var locationJob = sender as LocationJob;

                UpdateTimeSerieChart(locationJob);
            }
        }

        /// <summary>
        /// Rebuilds the chart from scratch for one job. Old series are cleared, each non-empty time
        /// series becomes a line series with one point per entry, and the axis titles and date
        /// format are set afterwards.
        /// </summary>
        private void UpdateTimeSerieChart(LocationJob locationJob)
        {
            chartControl1.Series.Clear();

            // Water level comes first; it is later picked out by reference comparison to route it
            // to the secondary axis.
            TimeSerie[] timeSeries =
            {
                locationJob.WaterLevelTimeSerie, 
                locationJob.LocationResult.StabilityTimeSerie,
                locationJob.LocationResult.PipingTimeSerie
            };

            foreach (TimeSerie timeSerie in timeSeries)
            {
                // Null or empty series are skipped, so a job with only a water level series yields
                // a single series.
                if (timeSerie != null && timeSerie.Entries.Count > 0)
                {
                    var series = new Series
                    {
                        Name = timeSerie.ParameterId,
                        ArgumentScaleType = ScaleType.DateTime
                    };
                    // ChangeView creates the line view that the cast below relies on; markers make
                    // each entry visible.
                    series.ChangeView(ViewType.Line);
                    ((LineSeriesView)series.View).MarkerVisibility = DevExpress.Utils.DefaultBoolean.True;

                    for (int x = 0; x < timeSerie.Entries.Count; x++)
                    {
                        var seriesPoint = new SeriesPoint(timeSerie.Entries[x].DateTime,timeSerie.Entries[x].Value);
                        series.Points.Add(seriesPoint);
                    }

                    series.LabelsVisibility = DevExpress.Utils.DefaultBoolean.False;

                    chartControl1.Series.Add(series);

                    // The secondary axis is created only when none exists yet, so later series and
                    // rebuilds reuse the axis at index 0.
                    if (((XYDiagram) chartControl1.Diagram).SecondaryAxesY.Count == 0)
                    {
                        ((XYDiagram) chartControl1.Diagram).SecondaryAxesY.Add(new SecondaryAxisY());
                        ((XYDiagram) chartControl1.Diagram).SecondaryAxesY[0].Title.Text = LocalizationManager.GetTranslatedText(GetType(), "WaterLevel");
                        ((XYDiagram) chartControl1.Diagram).SecondaryAxesY[0].Title.Visibility = DevExpress.Utils.DefaultBoolean.True;
                    }
                    if (timeSerie == locationJob.WaterLevelTimeSerie)
                    {
                        ((LineSeriesView) series.View).AxisY = ((XYDiagram) chartControl1.Diagram).SecondaryAxesY[0];
                    }

                    series.ShowInLegend = true;
                }
            }

            // Axis titles are translated through LocalizationManager. The X axis counts in minutes
            // and shows labels as day/month/year hour:minute, staggered so they don't overlap.
            if(chartControl1.Diagram is XYDiagram)
            {
                var diagram = (XYDiagram) chartControl1.Diagram;
                diagram.AxisY.Title.Text = LocalizationManager.GetTranslatedText(GetType(), "SafetyFactor");
                diagram.AxisY.Title.Visibility = DevExpress.Utils.DefaultBoolean.True;
                diagram.AxisX.Title.Text = LocalizationManager.GetTranslatedText(GetType(), "Time") + " (" + locationJob.Name + ")";
                diagram.AxisX.Title.Visibility = DevExpress.Utils.DefaultBoolean.True;
                diagram.AxisX.DateTimeScaleOptions.MeasureUnit = DateTimeMeasureUnit.Minute;
                diagram.AxisX.Label.TextPattern = "{A:dd/MM/yyyy HH:mm}";
                diagram.AxisX.Label.Staggered = true;
            }

        }

        /// <summary>
        /// A LocationJobSymbol moves the current-time line, and a LocationJob redraws its series.
        /// </summary>
        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // timer possibly changed
            if (sender is LocationJobSymbol)
            {

                currentView = (sender as LocationJobSymbol).CurrentDateTime;
                //add line to current date routine
                if (chartControl1.Diagram is XYDiagram)
                {
                    var diagram = (XYDiagram) chartControl1.Diagram;
                    // Clearing first keeps exactly one constant line on the X axis, replacing the
                    // marker for the previous time.
                    diagram.AxisX.ConstantLines.Clear();

                    var line = new ConstantLine("", currentView)
                                   {
                                       ShowBehind = true,
                                       Visible = true,
                                       LineStyle = {Thickness = 2},
                                       Color = Color.DarkGray,
                                       LegendText = LocalizationManager.GetTranslatedText(GetType(), "CurrentView") 
                                   };

                    diagram.AxisX.ConstantLines.Add(line);
                }
            }

            if (sender is LocationJob)
            {
                var locationJob = sender as LocationJob;

                
                // The whole chart is rebuilt, even if only one series of the job changed.
                UpdateTimeSerieChart(locationJob);

            }

        }
    }
}
