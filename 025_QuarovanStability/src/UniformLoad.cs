/*
 * Models a uniform surface strip load between XStart and XEnd, with a magnitude, distribution
 * angle and load type. Each setter publishes before- and after-change events. GetStressAtPosition
 * spreads the load downward by the distribution angle, using surface-line heights at both ends.
 * GetMomentRoundX gives the moment about a centre X of the part of the load that lies between a
 * circle's entry and exit points.
 */
using System;
using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Validation;
using Quarovan.Standard.Units;

namespace Quarovan.Stability
{
    /// <summary>
    /// This class <see cref="UniformLoad"/> contains a uniform surface load for the stability calculations.
    /// </summary>
    [Serializable]
    public class UniformLoad : GeometryObject
    {
        /// <summary>
        /// In degrees. The attributes on DistributionAngle limit it to 0–90.
        /// </summary>
        private double distriAngle;
        private LoadTypeEnum loadType;
        private double magnitude;
        /// <summary>
        /// Must be set before GetStressAtPosition is called, which reads heights from its geometry.
        /// </summary>
        private SurfaceLine2 surfaceLine;
        private double xEnd;
        private double xStart;

        /// <summary>
        /// Default constructor, stores all fields a default value:<br/>
        /// - <see cref="UniformLoad.magnitude"/> = 0;<br/>
        /// - <see cref="UniformLoad.xStart"/> = 0;<br/>
        /// - <see cref="UniformLoad.xEnd"/> = 0;<br/>
        /// - <see cref="UniformLoad.distriAngle"/> = 0;<br/>
        /// - <see cref="UniformLoad.loadType"/> = <see cref="LoadTypeEnum.Permanent"/>;<br/>
        /// </summary>
        public UniformLoad()
        {
            magnitude = 0.0;
            xStart = 0.0;
            xEnd = 0.0;
            distriAngle = 0.0;
            loadType = LoadTypeEnum.Permanent;
        }

        public SurfaceLine2 SurfaceLine2 { get { return surfaceLine; } set { surfaceLine = value; } }

        [PropertyOrder(1)]
        [Minimum(-10000.0 , true, 0.000001)]
        [Maximum(100000.0, true, 0.000001)]
        [Format("F3"), Unit(UnitType.KiloNewtonSquareMeter)]
        public double Magnitude
        {
            get
            {
                return magnitude;
            }
            // No equality check here, so events are published even when the value is unchanged.
            set { DataEventPublisher.BeforeChange(this, "Magnitude"); magnitude = value; DataEventPublisher.AfterChange(this, "Magnitude"); }
        }

        [PropertyOrder(2)]
        [Minimum(-1e6, true, 0.000001), Maximum(1e6, true, 0.000001)]
        [Format("F3"), Unit(UnitType.Meter)]
        public double XStart
        {
            get
            {
                return xStart;
            }
            set { DataEventPublisher.BeforeChange(this, "XStart"); xStart = value; DataEventPublisher.AfterChange(this, "XStart"); }
        }

        [PropertyOrder(3)]
        [Minimum(-1e6, true, 0.000001), Maximum(1e6, true, 0.000001)]
        [Format("F3"), Unit(UnitType.Meter)]
        public double XEnd
        {
            get
            {
                return xEnd;
            }
            set { DataEventPublisher.BeforeChange(this, "XEnd"); xEnd = value; DataEventPublisher.AfterChange(this, "XEnd");    }
        }

        [Unit(UnitType.Degree)]
        [Minimum(0.0, true, 0.000001)]
        [Maximum(90.0, true, 0.000001)]
        [PropertyOrder(5)]
        [Format("F3")]
        public double DistributionAngle
        {
            get
            {
                return distriAngle;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "DistributionAngle");
                distriAngle = value;
                DataEventPublisher.AfterChange(this, "DistributionAngle");
            }
        }

        [PropertyOrder(6)]
        public LoadTypeEnum LoadType
        {
            get
            {
                return loadType;
            }
            set { DataEventPublisher.BeforeChange(this, "LoadType"); loadType = value; DataEventPublisher.AfterChange(this, "LoadType");    }
        }

        /// <summary>
        /// Calculates the stress (q) of the <see cref="UniformLoad"/> at a given <paramref name="AX"/> and <paramref name="AY"/>.
        /// </summary>
        /// <param name="AX">X coordinate [m]</param>
        /// <param name="AY">Y coordinate [m]</param>
        /// <returns>The stress (q) of the <see cref="UniformLoad"/> at a given point</returns>
        public double GetStressAtPosition(double AX, double AY)
        {
            double AnglePerpendicular;
            double l;
            double m;
            double t;
            double ZEnd;
            double ZStart;
            double u = 0.0;
            // Surface heights at both ends of the strip are the depth reference for the spreading.
            ZStart = SurfaceLine2.Geometry.GetZAtX(xStart);
            ZEnd = SurfaceLine2.Geometry.GetZAtX(xEnd);

            AnglePerpendicular = distriAngle;
            // Widens the strip on each side by depth × tan(angle). At 45° and 2 m below the
            // surface, l = 2.
            l = ((ZStart - AY)) * Math.Tan(AnglePerpendicular * Math.PI / 180);
            m = ((ZEnd - AY)) * Math.Tan(AnglePerpendicular * Math.PI / 180);

            // The point takes load only inside the widened strip. Outside it, u stays 0.
            if ((AX >= xStart - l) & (AX <= xEnd + m))
            {
                t = xEnd - xStart;
                if ((t + l + m) != 0)
                {
                    // The same total force is spread over the wider width. Magnitude 10 with t = 4
                    // and l = m = 2 gives 10·4/8 = 5. A zero total width gives 0.
                    u = magnitude * t / (t + l + m);
                }
            }
            return u;
        }

        public double GetMomentRoundX(double xCenter, double xCircleEntry, double xCircleExit)
        {
            double qMin;
            double qMax;

            // Entry and exit can come in either order, and so can the two load ends below.
            if (xCircleEntry < xCircleExit)
            {
                qMin = xCircleEntry;
                qMax = xCircleExit;
            }
            else
            {
                qMax = xCircleEntry;
                qMin = xCircleExit;
            }
            double uMin;
            double uMax;

            if (XStart < XEnd)
            {
                uMin = XStart;
                uMax = XEnd;
            }
            else
            {
                uMax = XStart;
                uMin = XEnd;
            }
            //No common part with geometry
            if ((qMax < uMin) || (qMin > uMax))
            {
                return 0.0;
            }

            // [a, q] is the overlapping interval.
            double a = Math.Max(qMin, uMin);
            double q = Math.Min(qMax, uMax);

            // Force is overlap width times the negated magnitude, applied at the overlap midpoint.
            // For overlap 2..6, Magnitude 10 and xCenter 0: P = -40, arm 4, moment -160.
            double P = (q - a) * -Magnitude;
            return P * ((a + q) / 2.0 - xCenter);
        }

        public enum LoadTypeEnum
        {
            Permanent,
            Temporary
        }
    }
}
