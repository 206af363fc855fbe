using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geometry;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Data.Sensors
{
    /// <summary>
    /// Makes the PL-lines of a sensor location from the readings of its sensors and the inputs
    /// its sources name (the location's value or a sensor's reading). The surface line runs from
    /// the river (its start) to the polder (its end); the dike's toes and tops are taken in that
    /// order along it, the outer ones first.
    /// </summary>
    public class SensorPLLineCreator
    {
        protected SensorPLLineCreator(SensorLocation sensorLocation, IDictionary<Sensor, double> sensorValues)
        {
            SensorLocation = sensorLocation;
            SensorValues = sensorValues ?? new Dictionary<Sensor, double>();
        }

        protected SensorLocation SensorLocation { get; }

        protected IDictionary<Sensor, double> SensorValues { get; }

        public static SensorPLLineCreator CreateInstance(SensorLocation sensorLocation, IDictionary<Sensor, double> sensorValues)
        {
            return new SensorPLLineCreator(sensorLocation, sensorValues);
        }

        /// <exception cref="NotSupportedException">PL2, which sensors do not give.</exception>
        /// <exception cref="PLLinesCreatorException">The surface line or a head is missing.</exception>
        /// <exception cref="SensorPLLineCreatorException">A reading, or the level a source names, is missing.</exception>
        public PLLine CreatePLLine(PLLineType plLineType)
        {
            switch (plLineType)
            {
                case PLLineType.PL1:
                    return new SensorPLLine1Creator(SensorLocation, SensorValues).CreatePLLine();
                case PLLineType.PL3:
                    return new SensorPLLine3Creator(SensorLocation, SensorValues).CreatePLLine();
                case PLLineType.PL4:
                    return new SensorPLLine4Creator(SensorLocation, SensorValues).CreatePLLine();
                default:
                    throw new NotSupportedException("Sensors give no " + plLineType);
            }
        }

        /// <summary>
        /// The points of the surface line by X.
        /// </summary>
        protected IList<GeometryPoint> SurfacePoints
        {
            get
            {
                var points = SensorLocation.SurfaceLine?.Geometry?.Points.OrderBy(p => p.X).ToList();
                if (points == null || points.Count < 2)
                {
                    throw new PLLinesCreatorException("Location " + SensorLocation + " has no surface line");
                }
                return points;
            }
        }

        /// <summary>
        /// The river level, from the location or from the reading of the water level sensor.
        /// </summary>
        protected double RiverLevel => GetLevel(s => s.PL1WaterLevelAtRiver, SensorType.WaterLevel);

        protected double PolderLevel => GetLevel(s => s.PL1WaterLevelAtPolder, SensorType.PolderLevel);

        /// <summary>
        /// The X of the first (outer) or the last (inner) of the two points of the given types.
        /// </summary>
        protected double? GetDikePointX(CharacteristicPointType first, CharacteristicPointType second, bool outer)
        {
            var xs = new[] { first, second }.Select(t => SensorLocation.SurfaceLine.CharacteristicPoints.GetGeometryPoint(t))
                                          .Where(p => p != null).Select(p => p.X).ToList();
            return xs.Count == 0 ? (double?) null : outer ? xs.Min() : xs.Max();
        }

        /// <summary>
        /// The surface level at x, linear between the points of the surface line.
        /// </summary>
        protected double SurfaceLevelAt(double x)
        {
            var points = SurfacePoints;
            var right = points.FirstOrDefault(p => p.X >= x) ?? points.Last();
            var left = points.LastOrDefault(p => p.X <= x) ?? points.First();
            return right.X - left.X < GeometryPoint.Precision ? left.Z : left.Z + (x - left.X) / (right.X - left.X) * (right.Z - left.Z);
        }

        /// <summary>
        /// The points of the sensors mapped to the PL-line, named after them, at their readings.
        /// </summary>
        protected IEnumerable<PLLinePoint> GetSensorPoints(PLLineType plLineType)
        {
            foreach (var sensor in SensorLocation.GetSensorsSortedByRelativeLocationAlongProfile(plLineType).Select(s => s.Value))
            {
                double reading;
                if (!SensorValues.TryGetValue(sensor, out reading))
                {
                    throw new SensorPLLineCreatorException("Sensor " + sensor.Name + " has no reading");
                }
                yield return new PLLinePoint(sensor.RelativeLocation, reading) { Name = sensor.Name };
            }
        }

        protected static PLLine CreateLine(PLLineType plLineType, IEnumerable<PLLinePoint> points)
        {
            var line = new PLLine { Name = plLineType.ToString() };
            line.Points.AddRange(points.OrderBy(p => p.X));
            return line;
        }

        private double GetLevel(System.Linq.Expressions.Expression<Func<SensorLocation, DataSourceTypeSensors>> input, SensorType sensorType)
        {
            var sensor = SensorLocation.Sensors.FirstOrDefault(s => s.Type == sensorType);
            var level = SensorLocation.GetValue(input, SensorValues, sensor);
            if (level == null)
            {
                throw new SensorPLLineCreatorException("No " + sensorType + " for location " + SensorLocation);
            }
            return level.Value;
        }
    }
}
