using System.Collections.Generic;
using System.Linq;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Data.Sensors
{
    /// <summary>
    /// The head in the aquifer (PL3) of a sensor location: at river level from the start of the
    /// surface line to the outer dike toe, through the readings of the PL3 sensors, to the end at
    /// the location's head (its source Location) or at the last reading (its source Sensor).
    /// </summary>
    public class SensorPLLine3Creator : SensorPLLineCreator
    {
        private readonly PLLineType plLineType;

        public SensorPLLine3Creator(SensorLocation sensorLocation, IDictionary<Sensor, double> sensorValues)
            : this(sensorLocation, sensorValues, PLLineType.PL3)
        {
        }

        protected SensorPLLine3Creator(SensorLocation sensorLocation, IDictionary<Sensor, double> sensorValues, PLLineType plLineType)
            : base(sensorLocation, sensorValues)
        {
            this.plLineType = plLineType;
        }

        public PLLine CreatePLLine()
        {
            var surface = SurfacePoints;
            var riverLevel = RiverLevel;
            var toeX = GetDikePointX(CharacteristicPointType.DikeToeAtRiver, CharacteristicPointType.DikeToeAtPolder, true);
            var points = GetSensorPoints(plLineType).ToList();
            var head = plLineType == PLLineType.PL3
                ? SensorLocation.GetValue(s => s.PL3, SensorValues, null)
                : SensorLocation.GetValue(s => s.PL4, SensorValues, null);
            var endLevel = head ?? points.LastOrDefault()?.Z;
            if (endLevel == null)
            {
                throw new PLLinesCreatorException("No head nor sensors for " + plLineType + " of location " + SensorLocation);
            }
            points.Add(new PLLinePoint(surface[0].X, riverLevel));
            if (toeX.HasValue && toeX.Value > surface[0].X)
            {
                points.Add(new PLLinePoint(toeX.Value, riverLevel));
            }
            points.Add(new PLLinePoint(surface.Last().X, endLevel.Value));
            return CreateLine(plLineType, points);
        }
    }

    /// <summary>
    /// The head in the intermediate sand layer (PL4), made as PL3 from its own sensors and head.
    /// </summary>
    public class SensorPLLine4Creator : SensorPLLine3Creator
    {
        public SensorPLLine4Creator(SensorLocation sensorLocation, IDictionary<Sensor, double> sensorValues)
            : base(sensorLocation, sensorValues, PLLineType.PL4)
        {
        }
    }
}
