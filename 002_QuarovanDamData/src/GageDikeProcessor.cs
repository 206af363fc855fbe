/*
 * Derives piping states and piping lengths for a dike from gauge time series. Every input series
 * except the water level is a monitoring point, and its X and Y are parsed from its location id.
 * Points that share a Y form a transect. For each timestamp, ProcessTransect builds a head line
 * from the transect's non-missing readings. It asks the calculator for a measured length and a
 * length predicted from the outside water level, and caches both per transect. The output series
 * then give each point a state, depending on whether a length reaches past its X, and give each
 * transect its two lengths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Dam.Data.Properties;
using Quarovan.Geometry;
using Quarovan.Standard.Extensions;

namespace Quarovan.Dam.Data
{
    public class GageDikeProcessor : TimeSeriesProcessor
    {
        /// <summary>
        /// Shared by all transects; ProcessTransect resets its prediction parameter from settings
        /// before every prediction.
        /// </summary>
        private readonly GageDikeCalculator calculator = new GageDikeCalculator();

        public const string MeasuredPipingStateParameterID = "measuredPipingState";
        public const string EstimatedPipingStateParameterID = "estimatedPipingState";
        public const string MeasuredPipingLengthParameterID = "measuredPipingLength";
        public const string EstimatedPipingLengthParameterID = "estimatedPipingLength";
        /// <summary>
        /// Becomes the single entry of OutputParameters, which AddMonitoringPointOutputSeries
        /// passes to Map together with the monitoring point locations.
        /// </summary>
        public const string MonitoringPointParameterID = "Waterpressure";

        /// <summary>
        /// Written into both per-point state series, and set as their MissVal, when the transect
        /// has no length for that timestamp.
        /// </summary>
        private const double MonitoringPointStateMissingValue = -998;
        /// <summary>
        /// Plays the same role for the two per-transect length series.
        /// </summary>
        private const double TransectPipingLengthMissingValue = -997;

        /// <summary>
        /// One line of monitoring points with equal Y; both ID and its dictionary key are that Y
        /// value.
        /// </summary>
        private class Transect
        {
            public double ID;
            public List<KeyValuePair<string, GeometryPoint>> Points;
            /// <summary>
            /// Per-timestamp cache; ProcessTransect fills it on first request and Initialize
            /// empties it.
            /// </summary>
            public Dictionary<DateTime, PipingLengthResult> Results;
        }

        /// <summary>
        /// A null length could not be computed, for instance a prediction when the water level is
        /// missing.
        /// </summary>
        private class PipingLengthResult
        {
            /// <summary>
            /// Head line made of the transect's points, with Z set to their readings at that
            /// timestamp.
            /// </summary>
            public PolyLine<GeometryPoint> PolyLine;
            public double? EstimatedLength;
            public double? MeasuredLength;
        }

        /// <summary>
        /// Keyed by location id; Initialize builds it from every input series not at the
        /// water-level location.
        /// </summary>
        private IDictionary<string, GeometryPoint> monitoringPoints;
        private TimeSerie waterLevelSerie;

        /// <summary>
        /// Keyed by the Y value shared by its points; membership uses exact double equality.
        /// </summary>
        private readonly IDictionary<double, Transect> transects;

        public GageDikeProcessor()
        {
            monitoringPoints = new Dictionary<string, GeometryPoint>();
            transects = new Dictionary<double, Transect>();

            OutputParameters = new List<string> { MonitoringPointParameterID };
        }

        public override IEnumerable<string> OutputLocations
        {
            get
            {
                // The water-level location is not among these ids, so no state series is mapped
                // for it.
                return monitoringPoints.Keys;
            }
        }

        public void LoadWaterLevelTimeSerie(string waterLevelInputFile)
        {
            // Rejects null, empty or whitespace-only paths with an ArgumentException before
            // anything is loaded.
            ThrowHelper.ThrowWhenConditionIsTrue<ArgumentException>(StringResourceNames.WaterLevelInputFileNullOrEmpty, 
                () => string.IsNullOrEmpty(waterLevelInputFile) || waterLevelInputFile.Trim() == "");

            LoadInputTimeSeries(waterLevelInputFile);

            waterLevelSerie = InputTimeSeriesCollection.FindSerie (WaterLevelInputParameterID, WaterLevelInputLocationID);

            // Rebuilds points and transects from the collection that has just been loaded.
            Initialize();
        }

        /// <summary>
        /// Needs an exact DateTime match; a timestamp missing from the water-level series yields
        /// that series' MissVal, for which no prediction is made.
        /// </summary>
        protected double GetWaterLevelOutside(DateTime dateTime)
        {
            // This is a linear scan, so each call costs time in proportion to the length of the
            // series.
            var entry = waterLevelSerie.Entries.FirstOrDefault(e => e.DateTime == dateTime);

            if (entry == null)
            {
                return waterLevelSerie.MissVal;
            }

            return entry.Value;
        }

        public override void Initialize()
        {
            // Clearing first means a null input collection leaves no points and no transects.
            monitoringPoints.Clear();
            transects.Clear();

            if (InputTimeSeriesCollection == null)
            {
                return;
            }
            waterLevelSerie = InputTimeSeriesCollection.FindSerie(WaterLevelInputParameterID, WaterLevelInputLocationID);

            // Each location id is parsed by ConvertToPoint; a duplicate id among these series
            // makes ToDictionary throw.
            monitoringPoints = InputTimeSeriesCollection.Series
                                    .Where(serie => serie.LocationId != WaterLevelInputLocationID)
                                    .ToDictionary(key => key.LocationId, element => ConvertToPoint(element.LocationId));

            // Grouping on exact Y; the transects are then created in ascending Y.
            var transectGroups =
                monitoringPoints.GroupBy(point => point.Value.Y)
                                    .OrderBy(pointGroup => pointGroup.Key);

            foreach (var transectGroup in transectGroups)
            {
                foreach (var monitoringPoint in transectGroup)
                {
                    if (!transects.ContainsKey(transectGroup.Key))
                    {
                        var newTransect = new Transect
                        {
                            ID = transectGroup.Key,
                            Points = new List<KeyValuePair<string, GeometryPoint>>()
                        };

                        transects.Add(transectGroup.Key, newTransect);
                    }

                    transects[transectGroup.Key].Points.Add(monitoringPoint);
                    // Sets a fresh empty cache, so after Initialize no timestamp counts as
                    // processed.
                    transects[transectGroup.Key].Results = new Dictionary<DateTime, PipingLengthResult>();
                }
            }

            // The derived series are appended to this copy, so the output also carries the input
            // series.
            OutputTimeSeriesCollection = InputTimeSeriesCollection.GetShallowCopy();
        }

        public override void Process()
        {
            // Drops cached results so each run works from the current input.
            Initialize();

            base.Process();
        }

        protected override void CreateOutputSeries()
        {
            // AddTransectSeries only reads the caches that ProcessTransect fills while point
            // states are mapped, so this order matters.
            AddMonitoringPointOutputSeries();
            AddTransectSeries();
        }

        private void AddMonitoringPointOutputSeries()
        {
            // Two mappings per monitoring point series: the first yields measured states and the
            // second estimated ones.
            var timeSerieMapFunctions = new List<Func<TimeSerie, TimeSerie>>
			{
				inputTimeSerie =>
                {
                    var monitoringPointId = inputTimeSerie.LocationId;
                    var measuredSerie = inputTimeSerie.Map(MeasuredPipingStateParameterID,
                                                delegate(TimeSerieEntry monitoringPoint)
                                                {
                                                    return monitoringPoint.Map(MonitoringPointStateMissingValue, 
                                                                        entry => 
                                                        {
                                                            // Runs ProcessTransect for this timestamp, which the
                                                            // estimated lookup for the same timestamp relies on.
                                                            var result = GetMeasuredMonitoringPointResult(monitoringPointId, entry);
                                                            return result ?? MonitoringPointStateMissingValue;
                                                        });         
                                                });
                    measuredSerie.MissVal = MonitoringPointStateMissingValue;
                    return measuredSerie;
                                    },
                inputTimeSerie =>
                {
                    var monitoringPointId = inputTimeSerie.LocationId;
                    var estimatedSerie = inputTimeSerie.Map(EstimatedPipingStateParameterID, 
                                                    delegate(TimeSerieEntry monitoringPoint)
                                                    {
                                                        return monitoringPoint.Map(MonitoringPointStateMissingValue,
                                                                    head =>
                                                                    {
                                                                        // Only reads the cache; a timestamp the measured
                                                                        // mapping has not processed makes the Results
                                                                        // indexer throw KeyNotFoundException.
                                                                        var result = GetEstimatedMonitoringPointResult(monitoringPointId, head);
                                                                        return result ?? MonitoringPointStateMissingValue;
                                                                    });         
                                                    });
                    estimatedSerie.MissVal = MonitoringPointStateMissingValue;
                    return estimatedSerie;
                }
			};

            OutputTimeSeriesCollection.Series.AddRange(InputTimeSeriesCollection.Map(OutputLocations, OutputParameters.Single(), timeSerieMapFunctions));
        }

        private void AddTransectSeries()
        {
            foreach (var transect in transects)
            {
                var transectID = transect.Key;
                // The transect's Y forms the location id; for example, Y = 3.5 gives "Transect
                // 3.5".
                string locationID = "Transect " + transect.Key;

                var serie = InputTimeSeriesCollection.FindSerie (WaterLevelInputParameterID, WaterLevelInputLocationID);
                
                // Indexes Results by every water-level timestamp; a timestamp never processed
                // through a monitoring point yields the missing value.
                var measuredSerie = serie.Map(MeasuredPipingLengthParameterID, locationID,
                                    entry => entry.Map(
                                        head => { PipingLengthResult cached;
                                                    var result = transects[transectID].Results.TryGetValue(head.DateTime, out cached) ? cached.MeasuredLength : null;
                                                    return result ?? TransectPipingLengthMissingValue; }));
                measuredSerie.MissVal = TransectPipingLengthMissingValue;

                OutputTimeSeriesCollection.Series.Add(measuredSerie);
                
                // Indexed the same way as the measured series, but reads EstimatedLength.
                var estimatedSerie = serie.Map(EstimatedPipingLengthParameterID, locationID,
                                    entry => entry.Map(
                                            waterLevel => 
                                            { PipingLengthResult cached;
                                              var result = transects[transectID].Results.TryGetValue(waterLevel.DateTime, out cached) ? cached.EstimatedLength : null;
                                                    return result ?? TransectPipingLengthMissingValue; }));
                estimatedSerie.MissVal = TransectPipingLengthMissingValue;

                OutputTimeSeriesCollection.Series.Add(estimatedSerie);
            }
        }

        /// <summary>
        /// Numeric codes written into the state series; a length exactly equal to the point's X
        /// counts as not present.
        /// </summary>
        enum MonitoringPointState
        {
            PipingChannelNotPresent = 1,
            PipingChannelPresent = 2
        }

        private void ProcessTransect(double transectKey, DateTime dateTime)
        {
            var transect = transects[transectKey];

            // Each transect is computed once per timestamp, however many of its points request it.
            if (!transect.Results.ContainsKey(dateTime))
            {
                var pipingLengthResult = new PipingLengthResult { PolyLine = new PolyLine<GeometryPoint>() };
                transect.Results.Add(dateTime, pipingLengthResult);

                foreach (var monitoringPoint in transect.Points)
                {
                    var serie = InputTimeSeriesCollection.GetSeriesByLocationId(monitoringPoint.Key).Single();

                    // Writes the reading into the shared GeometryPoint, so each point's Z holds
                    // the last processed timestamp; First throws if a point's series lacks this
                    // timestamp.
                    monitoringPoint.Value.Z = serie.Entries.First(entry => entry.DateTime == dateTime).Value;

                    // Readings equal to the series' MissVal are left out, so the head line can
                    // have fewer points than the transect, or none.
                    if (!monitoringPoint.Value.Z.AlmostEquals(serie.MissVal))
                    {
                        pipingLengthResult.PolyLine.Points.Add(monitoringPoint.Value);
                    }
                }

                // A null length passes through as a missing state and a missing transect length.
                pipingLengthResult.MeasuredLength = calculator.CalculateMonitoredPipingLength(pipingLengthResult.PolyLine);
                
                var waterLevelOutside = GetWaterLevelOutside(dateTime);

                // Re-read before every prediction, so a changed setting takes effect from the next
                // timestamp on.
                calculator.ijkdijkPipingLengthPredictionParameter = Settings.Default.IJkdijkPipingLengthPredictionParameter;
                // A missing water level gives a null prediction rather than a length computed from
                // the missing value.
                pipingLengthResult.EstimatedLength = waterLevelOutside.AlmostEquals(waterLevelSerie.MissVal) ? (double?)null : calculator.CalculatePredictedPipingLength(waterLevelOutside);
            }
        }

        private double? GetMeasuredMonitoringPointResult(string monitoringPointId, TimeSerieEntry timeSerieEntry)
        {
            // Throws KeyNotFoundException for an id that Initialize did not build.
            var monitoringPoint = monitoringPoints[monitoringPointId];

            ProcessTransect(monitoringPoint.Y, timeSerieEntry.DateTime);

            var measuredLength = transects[monitoringPoint.Y].Results[timeSerieEntry.DateTime].MeasuredLength;

            if (!measuredLength.HasValue)
            {
                return null;
            }

            // For example, a measured length of 20 at a point with X = 15 gives 2 (present), while
            // X = 25 gives 1.
            return (double)(measuredLength > monitoringPoint.X && measuredLength.HasValue ? MonitoringPointState.PipingChannelPresent : MonitoringPointState.PipingChannelNotPresent);
        }

        private double? GetEstimatedMonitoringPointResult(string monitoringPointId, TimeSerieEntry head)
        {
            var monitoringPoint = monitoringPoints[monitoringPointId];

            var estimatedLength = transects[monitoringPoint.Y].Results[head.DateTime].EstimatedLength;

            if (!estimatedLength.HasValue)
            {
                return null;
            }

            // Same rule as the measured state, compared against the predicted length.
            return (double)(estimatedLength > monitoringPoint.X && estimatedLength.HasValue ? MonitoringPointState.PipingChannelPresent : MonitoringPointState.PipingChannelNotPresent);
        }

        private GeometryPoint ConvertToPoint(string locationId)
        {
            // Expects a space-separated second token of the form X/Y; for example, "name 12.5/3"
            // gives X = 12.5 and Y = 3. Missing parts throw IndexOutOfRangeException.
            var components = locationId.Split(' ');
            var positions = components[1].Split('/');
            var x = positions[0].ToType<double>();
            var y = positions[1].ToType<double>();

            return new GeometryPoint { X = x, Y = y };
        }
    }
}
