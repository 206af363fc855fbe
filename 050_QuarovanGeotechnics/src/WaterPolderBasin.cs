/*
 * Finds where a water level meets a surface polyline. The start point comes from walking the
 * line's points backwards from the end until the surface first dips below the water and then rises
 * above it again. The end point is the X that GetXAtZ gives for the water level from the start X,
 * or the last point's X when it gives NaN. Both points are built fresh on each read, with Y fixed
 * at 0 and Z at the water level. Each successful lookup also records the rising point's index in
 * StartPointSurfaceLine.
 */
using System;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;

namespace Quarovan.Geotechnics
{
    public class WaterPolderBasin : GeometryObject
    {
        private double waterLevel;
        private GeometryPointString surfaceLine;

        public WaterPolderBasin()
        {
        }

        [Unit(UnitType.Length)]
        [Format("F2")]
        public double WaterLevel
        {
            get
            {
                return waterLevel;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "WaterLevel");
                waterLevel = value;
                DataEventPublisher.AfterChange(this, "WaterLevel");
            }
        }

        public GeometryPointString SurfaceLine
        {
            get
            {
                return surfaceLine;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "SurfaceLine");
                surfaceLine = value;
                DataEventPublisher.AfterChange(this, "SurfaceLine");
            }
        }

        /// <summary>
        /// Set only by GetStartPointFromIndex when a start is found; it keeps its previous value
        /// when the search fails.
        /// </summary>
        public int StartPointSurfaceLine { get; private set; }

        public GeometryPoint StartPoint
        {
            get
            {
                // A null surface line maps to index 0, but GetStartPointFromIndex returns null for
                // it anyway.
                return GetStartPointFromIndex(surfaceLine == null ? 0 : surfaceLine.Points.Count - 1);
            }
            
        }


        public GeometryPoint EndPoint
        {
            get
            {
                GeometryPoint startPoint = StartPoint;
                if (startPoint == null)
                {
                    return null;
                }
                double x = surfaceLine.GetXAtZ(waterLevel, startPoint.X);
                if (Double.IsNaN(x))
                {
                    // When no crossing X is found, the water line runs to the last surface point's
                    // X.
                    return new GeometryPoint(surfaceLine.Points[surfaceLine.Points.Count -1].X, 0, waterLevel);
                }
                return new GeometryPoint(x, 0, waterLevel);
            }
        }

        public GeometryPoint GetStartPointFromIndex(int index)
        {
            if (surfaceLine == null) return null;
            int pointCount = surfaceLine.Points.Count;
            if (pointCount == 0) return null;

            if (index >= pointCount)
            {
                index = pointCount - 1;
            }
            bool waterLevelFound = false;
            // Index 0 is never tested, so a crossing can only be found at points 1 and up. Example
            // at water level 2: walking back over surface heights 1 then 3, the first sets
            // waterLevelFound and the second ends the search at that index.
            for (int i = index; i > 0; i--)
            {
                if (!waterLevelFound && waterLevel > surfaceLine.GetZAtX(surfaceLine.Points[i].X))
                {
                    waterLevelFound = true;
                }

                if (waterLevelFound && waterLevel < surfaceLine.GetZAtX(surfaceLine.Points[i].X))
                {
                    StartPointSurfaceLine = i;
                    double startX = surfaceLine.GetXatZStartingAt(i, waterLevel, double.MinValue);

                    return double.IsNaN(startX) ? null : new GeometryPoint(startX, 0, waterLevel);
                }
            }

            return null;
        }
    }
}
