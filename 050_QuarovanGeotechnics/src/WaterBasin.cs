/*
 * Models a body of water lying on a surface line at a given level. StartPoint finds where the
 * water begins. EndPoint and SetupPoint search onward from that x for the water level and the
 * setup level, and Bottom and GetGeometryBounds build on these points. None of the derived points
 * are stored, so each read recomputes them from surfaceLine and the levels. Setting SurfaceLine2
 * also replaces SurfaceLine with its geometry.
 */
using System;
using System.Drawing;
using Quarovan.Geometry;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using static Quarovan.Geometry.GeometryData;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// A <see cref="WaterBasin"/> is defined by a surface line and a water level, optionally preceded by a setup level.
    /// </summary>
    public class WaterBasin : GeometryObject
    {
        private Color deepColor = Color.AliceBlue;
        private bool hasSetup;
        private bool mustStartAtLeft;
        private double setupLevel;
        /// <summary>
        /// Defaults to 20; this class only stores and publishes it and uses it in no computation.
        /// </summary>
        private int setupWidth = 20;
        private Color surfaceColor = Color.LightBlue;
        private GeometryPointString surfaceLine;
        /// <summary>
        /// The SurfaceLine2 setter copies this object's Geometry into surfaceLine, but setting
        /// SurfaceLine directly leaves this field unchanged.
        /// </summary>
        private SurfaceLine2 surfaceLine2;
        private double waterLevel;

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
                // Every setter in this class brackets its assignment with BeforeChange and
                // AfterChange under the property's name.
                DataEventPublisher.BeforeChange(this, "WaterLevel");
                waterLevel = value;
                DataEventPublisher.AfterChange(this, "WaterLevel");
            }
        }

        [Label("Setup level")]
        [Unit(UnitType.Length)]
        [Format("F2")]
        public double SetupLevel
        {
            get
            {
                return setupLevel;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "SetupLevel");
                setupLevel = value;
                DataEventPublisher.AfterChange(this, "SetupLevel");
            }
        }

        public bool HasSetup
        {
            get
            {
                return hasSetup;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "HasSetup");
                hasSetup = value;
                DataEventPublisher.AfterChange(this, "HasSetup");
            }
        }

        public bool MustStartAtLeft
        {
            get
            {
                return mustStartAtLeft;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "MustStartAtLeft");
                mustStartAtLeft = value;
                DataEventPublisher.AfterChange(this, "MustStartAtLeft");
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

        public SurfaceLine2 SurfaceLine2
        {
            get
            {
                return surfaceLine2;
            }
            set
            {
                // Takes the property name from the lambda expression instead of a string literal.
                string propertyName = this.GetMemberName(wb => wb.SurfaceLine2);
                DataEventPublisher.BeforeChange(this, propertyName);
                surfaceLine2 = value;
                // Goes through the SurfaceLine property, so its change events fire nested inside
                // this one. The new value must not be null, because its Geometry is read here.
                SurfaceLine = surfaceLine2.Geometry;
                DataEventPublisher.AfterChange(this, propertyName);
            }
        }

        public GeometryPoint StartPoint
        {
            get
            {
                if (surfaceLine != null && surfaceLine.Points.Count > 0)
                {
                    // Water above the ground at the first point means the basin reaches the left
                    // end. For example, with the surface at z 1 there and WaterLevel 3, the start
                    // is (x0, 0, 3).
                    if (waterLevel > surfaceLine.GetZAtX(surfaceLine.Points[0].X))
                    {
                        return new GeometryPoint(surfaceLine.Points[0].X, 0.0, waterLevel);
                    }
                    // The water does not reach over the left end, and MustStartAtLeft rules out
                    // searching further right for a crossing.
                    if (mustStartAtLeft)
                    {
                        // then no start point can be returned
                        return null;
                    }
                    // first try in front
                    double xInFront = surfaceLine.GetXAtZ(waterLevel, double.MinValue);
                    // The search above starts from double.MinValue, so it covers the whole line.
                    // NaN means no crossing with the water level was found, so there is no basin.
                    if (double.IsNaN(xInFront))
                    {
                        // then no start point can be returned
                        return null;
                    }
                    return new GeometryPoint(xInFront, 0.0, waterLevel);
                }
                return null;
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
                // Searches from the start x for the next place the surface meets the water level.
                // When there is none, the water runs on to the last surface point.
                double xAtZ = surfaceLine.GetXAtZ(waterLevel, startPoint.X);
                if (double.IsNaN(xAtZ))
                {
                    return new GeometryPoint(surfaceLine.Points[surfaceLine.Points.Count - 1].X, 0.0, waterLevel);
                }
                return new GeometryPoint(xAtZ, 0.0, waterLevel);
            }
        }

        public double Bottom
        {
            get
            {
                // Start and end both lie at WaterLevel, so the minimum begins there and drops to
                // the lowest surface point between their x values. For example, level 3 over
                // points at z 1 and 2 gives 1. StartPoint must not be null here; GetGeometryBounds
                // checks that before reading Bottom.
                double minZ = Math.Min(StartPoint.Z, EndPoint.Z);
                foreach (GeometryPoint p in surfaceLine.Points)
                {
                    if (p.X >= StartPoint.X && p.X <= EndPoint.X && p.Z < minZ)
                    {
                        minZ = p.Z;
                    }
                }
                return minZ;
            }
        }

        public GeometryPoint SetupPoint
        {
            get
            {
                GeometryPoint startPoint = StartPoint;
                if (startPoint == null)
                {
                    return null;
                }
                // Same search as EndPoint, but at SetupLevel and still starting from the water's
                // start x. When no crossing is found, it falls back to the last surface point's x.
                double xAtZ = surfaceLine.GetXAtZ(setupLevel, startPoint.X);
                if (double.IsNaN(xAtZ))
                {
                    return new GeometryPoint(surfaceLine.Points[surfaceLine.Points.Count - 1].X, 0.0, setupLevel);
                }
                return new GeometryPoint(xAtZ, 0.0, setupLevel);
            }
        }

        public Color SurfaceColor
        {
            get
            {
                return surfaceColor;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "SurfaceColor");
                surfaceColor = value;
                DataEventPublisher.AfterChange(this, "SurfaceColor");
            }
        }

        public Color DeepColor
        {
            get
            {
                return deepColor;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "DeepColor");
                deepColor = value;
                DataEventPublisher.AfterChange(this, "DeepColor");
            }
        }

        public int SetupWidth
        {
            get
            {
                return setupWidth;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "SetupWidth");
                setupWidth = value;
                DataEventPublisher.AfterChange(this, "SetupWidth");
            }
        }

        public override GeometryBounds GetGeometryBounds()
        {
            if (StartPoint == null || EndPoint == null)
            {
                // Without a start or end point, it returns all-zero bounds instead of null.
                return new GeometryBounds(0.0, 0.0, 0.0, 0.0);
            }
            // Each of these reads recomputes StartPoint and EndPoint.
            return new GeometryBounds(StartPoint.X, EndPoint.X, Bottom, WaterLevel);
        }
    }
}
