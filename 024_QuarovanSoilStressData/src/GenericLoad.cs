using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Data
{
    /// <summary>
    /// Base data model for an uniform line load
    /// </summary>
    [Serializable]
    public abstract class GenericLoad : GeometryObject
    {
        /// <summary>
        /// Degrees are converted to radians at every trigonometric call; all angle properties on
        /// loads are held in degrees.
        /// </summary>
        private const double degreeToRad = Math.PI / 180d;
        /// <summary>
        /// Length factor used to turn a direction vector into a long segment, so the distribution
        /// lines and the probe line act as rays of 10000 m from their start point.
        /// </summary>
        private const int multiplier = 10000;
        protected GeometryPointString surfaceLine;
        protected double distributionAngle;
        /// <summary>
        /// Cached tangent of DistributionAngle, kept in step only by the DistributionAngle setter;
        /// writing distributionAngle directly leaves it stale (for example at zero from a derived
        /// constructor).
        /// </summary>
        private double distAngleTan;
        protected double directionAngle;
        protected double xStart;
        protected double xEnd;
        protected double zStart;
        protected double zEnd;
        protected double xCentre;
        protected double zCentre;
        protected double force;
        /// <summary>
        /// Dirty flags mark the cached distribution lines as stale; they are cleared only when the
        /// line is rebuilt.
        /// </summary>
        protected bool dirtyStart;
        protected bool dirtyEnd;
        private Line distributionDirectionLineAtStart;
        private Line distributionDirectionLineAtEnd;
        /// <summary>
        /// Constructs a new instance of <see cref="GenericLoad"/>
        /// </summary>
        public GenericLoad()
        {
            directionAngle = 0;
            dirtyStart = true;
            dirtyEnd = true;
        }
        /// <summary>
        /// Gets the distribution direction line at the start of the <see cref="GenericLoad"/>
        /// </summary>
        public Line DistributionDirectionLineAtStart
        {
            get
            {
                // The line is rebuilt lazily, and Sync runs first so the start coordinates derived
                // by the subclass are current before the line is built.
                if (dirtyStart)
                {
                    Sync();
                    distributionDirectionLineAtStart = GetDistributionDirectionLineAtStart();
                }
                return distributionDirectionLineAtStart;
            }
        }
        /// <summary>
        /// Gets the distribution direction line at the end of the <see cref="GenericLoad"/>
        /// </summary>
        public Line DistributionDirectionLineAtEnd
        {
            get
            {
                if (dirtyEnd)
                {
                    Sync();
                    distributionDirectionLineAtEnd = GetDistributionDirectionLineAtEnd();
                }
                return distributionDirectionLineAtEnd;
            }
        }

        /// <summary>
        /// Derived loads override this to recompute start, end, centre and force from their own
        /// inputs; the base does nothing.
        /// </summary>
        protected virtual void Sync() {}

        /// <summary>
        /// the surface line
        /// </summary>
        public GeometryPointString SurfaceLine
        {
            get
            {
                return surfaceLine;
            }
            set
            {
                surfaceLine = value;
                dirtyStart = true;
                dirtyEnd = true;
                // Setting a surface line resyncs at once, because uniform loads take their z
                // coordinates from the surface.
                Sync();
            }
        }
        /// <summary>
        /// The load on the surface line.
        /// </summary>
        /// <unit ref="kN" gui="kN/m" />
        [Unit(UnitType.Force)]
        public double Force
        {
            get
            {
                return force;
            }
            set
            {
                force = value;
            }
        }
        /// <summary>
        /// The z coord of the center.
        /// </summary>
        /// <unit ref="m" />
        [Unit(UnitType.Length)]
        public double ZCentre
        {
            get
            {
                return zCentre;
            }
            set
            {
                zCentre = value;
            }
        }
        /// <summary>
        /// The x coord of the center
        /// </summary>
        /// <unit ref="m" />
        [Unit(UnitType.Length)]
        public double XCentre
        {
            get
            {
                return xCentre;
            }
            set
            {
                xCentre = value;
            }

        }
        /// <summary>
        /// x coord of start of the line
        /// </summary>
        /// <unit ref="m" />
        [Unit(UnitType.Length)]
        public double XStart
        {
            get
            {
                return xStart;
            }
            set
            {
                xStart = value;
                dirtyStart = true;
            }
        }
        /// <summary>
        /// x coord of end of line
        /// </summary>
        /// <unit ref="m" />
        [Unit(UnitType.Length)]
        public double XEnd
        {
            get
            {
                return xEnd;
            }
            set
            {
                xEnd = value;
                dirtyEnd = true;
            }
        }
        /// <summary>
        /// the angle of distribution of the load.
        /// </summary>
        /// <unit ref="deg" />
        [Unit(UnitType.Angle)]
        public double DistributionAngle
        {
            get
            {
                return distributionAngle;
            }
            set
            {
                distributionAngle = value;
                // For example, 45 degrees gives a tangent of 1, so the spread widens by 1 m on
                // each side per metre of depth.
                distAngleTan = Math.Tan(distributionAngle * degreeToRad);
                dirtyStart = true;
                dirtyEnd = true;
            }
        }
        /// <summary>
        /// The angle of ratio between x and z of the ratio between the effective width of the line load and the magnitude of the line load
        /// </summary>
        /// <unit ref="deg" />
        [Unit(UnitType.Angle)]
        public double DirectionAngle
        {
            get
            {
                return directionAngle;
            }
            set
            {
                directionAngle = value;
                dirtyStart = true;
                dirtyEnd = true;
            }
        }
        /// <summary>
        /// Gets the stress at the position (x, z)
        /// </summary>
        /// <param name="x">horizontal position</param>
        /// <param name="z">vertical position</param>
        /// <returns>stress in kN/m² (negative is downwards)</returns>
        public double GetStressAtPosition(double x, double z)
        {           
            double stressAtPosition = 0.0;

            // Sync first so that the coordinates and the force match the current inputs before any
            // geometry is used.
            Sync();

            // check if it's a point load at the surface must be zero
            if (xStart.Equals(xEnd) && zEnd.Equals(zStart))
            {
                var zAt = SurfaceLine.GetZatX(xCentre);
                if (zCentre > zAt + 1e-6)
                {
                    return 0.0;
                }
            }

            var zAtX = SurfaceLine.GetZatX(x);
            // Only points on or below the surface can take stress from the load; points above it
            // return 0.
            if (z < zAtX + 1e-6)
            {
                var point = new Point2D(x, z);
                var start = new Point2D(xStart, zStart);
                var end = new Point2D(xEnd, zEnd);
                var centre = new Point2D(xCentre, zCentre);

                // The load and the query point are rotated about the centre by the direction
                // angle, so the spread can be tested in a frame where the load lies level.
                var distributionStartPoint = RotatePoint(start, centre, directionAngle);
                var distributionEndPoint = RotatePoint(end, centre, directionAngle);
                var rotatedBasePoint = RotatePoint(point, centre, directionAngle);

                // check if straight under load, when direction angle is != 0
                if (rotatedBasePoint.Z > centre.Z)
                {
                    return 0.0;
                }
                // Horizontal widening at each end grows with depth below that end. For example, a
                // depth of 2 m at a tangent of 0.5 widens that side by 1 m.
                var deltaDistributionXStart = (distributionStartPoint.Z - rotatedBasePoint.Z) * distAngleTan;
                var deltaDistributionXEnd = (distributionEndPoint.Z - rotatedBasePoint.Z) * distAngleTan;

                if (rotatedBasePoint.X >= distributionStartPoint.X - deltaDistributionXStart - 1e-6 &&
                    rotatedBasePoint.X <= distributionEndPoint.X + deltaDistributionXEnd + 1e-6)
                {
                    var dx = distributionEndPoint.X - distributionStartPoint.X;
                    // The force is spread over the widened width. For example, force 10 over dx 2
                    // plus 1 + 1 gives 2.5 kN/m², which is then scaled by the cosine of the
                    // direction angle.
                    var totalLength = dx + deltaDistributionXStart + deltaDistributionXEnd;
                    // A zero total width is skipped so no division by zero happens; the stress
                    // then stays 0.
                    if (!(dx + deltaDistributionXStart + deltaDistributionXEnd).AlmostZero(1e-6))
                    {
                        stressAtPosition = force / totalLength;
                        stressAtPosition *= Math.Cos(directionAngle * degreeToRad);
                    }
                }
            }
            return stressAtPosition;
        }
        /// <summary>
        /// Gets the moment rounf x for the uniform line load between the circle entry and exit
        /// </summary>
        /// <param name="xPoint">Point x coordinate</param>
        /// <param name="zPoint">Point z coordinate</param>
        /// <param name="xCircleEntry">Circle entry x coordinate</param>
        /// <param name="xCircleExit">Circle exit x coordinate</param>
        /// <returns>moment in kNm of uniform line load between the circle entry and circle exit</returns>
        public double GetMomentRoundX(double xPoint, double zPoint, double xCircleEntry, double xCircleExit)
        {
            Sync();
            // For a load of zero length, the moment is dropped when the circle entry point lies
            // nearer to the reference point than the load centre does.
            if (xStart.Equals(xEnd) && zEnd.Equals(zStart))
            {
                var zCircleEntry = SurfaceLine.GetZatX(xCircleEntry);
                var dist1 = Math.Sqrt(Math.Pow((xPoint - xCircleEntry), 2) + Math.Pow((zPoint - zCircleEntry), 2));
                var dist2 = Math.Sqrt(Math.Pow((xPoint - xCentre), 2) + Math.Pow((zPoint - zCentre), 2));
                if (dist1 < dist2)
                {
                    return 0.0;
                }
            }


            double xMaxCircle, xMinCircle;
            // Entry and exit may arrive in either order; they are sorted into a min and max range
            // here.
            if (xCircleEntry < xCircleExit)
            {
                xMinCircle = xCircleEntry;
                xMaxCircle = xCircleExit;
                
            }
            else
            {
                xMaxCircle = xCircleEntry;
                xMinCircle = xCircleExit;
            }
            
            double xSoilStart, xSoilEnd;
            if (XStart < XEnd)
            {
                xSoilStart = XStart;
                xSoilEnd = XEnd;
            }
            else
            {
                xSoilEnd = XStart;
                xSoilStart = XEnd;
            }
            // Without any horizontal overlap between the slip circle range and the load, there is
            // no moment.
            if (xMaxCircle < xSoilStart || xMinCircle > xSoilEnd)
                return 0.0;
            // in this area that is intersecting it is always the total length of circle times force divided by total line
            var xStartActual = Math.Max(xMinCircle, xSoilStart);
            var xEndActual = Math.Min(xMaxCircle, xSoilEnd);
            var fractionOfArea = 1d;
            if (!(xEndActual - xStartActual).Equals(0d))
            {
                // The share of the force inside the circle is overlap over load length. For
                // example, 1 m of overlap on a 4 m load gives 0.25. An overlap of zero keeps the
                // whole force (factor 1).
                fractionOfArea = (xEndActual - xStartActual) / (xEnd - xStart);
            }
            var fx = -force * Math.Cos(directionAngle * degreeToRad) * fractionOfArea;
            var fz = force * Math.Sin(directionAngle * degreeToRad);
            // The vertical component acts at the mid-point of the overlap; the horizontal
            // component uses the lever arm from the load centre height.
            var momentRoundX = fx * (0.5 * (xStartActual + xEndActual) - xPoint) - (zPoint - zCentre) * fz;

            return momentRoundX;
        }
        /// <summary>
        /// Gets the vertexes.
        /// </summary>
        /// <param name="p0">A point.</param>
        /// <param name="v0">The v0.</param>
        /// <returns>List of points</returns>
        public IEnumerable<Point2D> GetVertexes(Point2D p0, Point2D v0)
        {
            Sync();
            var path = new List<Point2D>();
            
            var maxX = surfaceLine.GetMaxX();
            var minX = surfaceLine.GetMinX();
            // The probe line runs from p0 along v0 and is stretched by the multiplier.
            var directionLine = new Line(p0, new Point2D(p0.X + multiplier*v0.X, p0.Z + multiplier*v0.Z));
            var intersectionStart = GetDistributionDirectionLineAtStart().GetIntersectPointXz(directionLine);
            var intersectionEnd = GetDistributionDirectionLineAtEnd().GetIntersectPointXz(directionLine);

            var load = new Line(new Point2D(xStart, zStart), new Point2D(xEnd, zEnd));
            var intersection = load.GetIntersectPointXz(directionLine);

            // Only intersections within the x range of the surface line are kept, in the order
            // load, start edge, end edge; the list can be empty.
            if (intersection != null && intersection.X >= minX && intersection.X <= maxX )
            { 
                path.Add(intersection);
            }
            if (intersectionStart != null && intersectionStart.X >= minX && intersectionStart.X <= maxX )
            {
                path.Add(intersectionStart);
            }

            if (intersectionEnd != null && intersectionEnd.X >= minX && intersectionEnd.X <= maxX)
            {
                path.Add(intersectionEnd);
            }

            return path;
        }

        /// <summary>
        /// Gets a line at the end of the load in the distribution direction
        /// </summary>
        /// <returns><see cref="Line"/></returns>
        private Line GetDistributionDirectionLineAtEnd()
        {
            //load
            var startEnd = new Point2D(xEnd, zEnd);

            //load direction
            var angle = -directionAngle + distributionAngle - 90d;
            // The end edge tilts outward by the distribution angle from straight down (-90
            // degrees), and is rotated back by the direction angle.
            var x = Math.Cos(angle * (degreeToRad));
            var z = Math.Sin(angle * (degreeToRad));   //en graden naar rad

            //load direction line
            var endLoadLine = new Point2D(xEnd + multiplier * x, zEnd + multiplier * z);
            var line = new Line(startEnd, endLoadLine);
            distributionDirectionLineAtEnd = line;
            dirtyEnd = false;
            return line;
        }
        /// <summary>
        /// Gets a line at the start of the load in the distribution direction
        /// </summary>
        /// <returns><see cref="Line"/></returns>
        private Line GetDistributionDirectionLineAtStart()
        {
            //load
            var startBegin = new Point2D(xStart, zStart);

            // The start edge uses minus the distribution angle, so both edges fan outward from the
            // load.
            var angle = -directionAngle - distributionAngle - 90d;
            var x = Math.Cos(angle * (degreeToRad));
            var z = Math.Sin(angle * (degreeToRad));   //en graden naar rad

            var beginLoadLine = new Point2D(xStart + multiplier * x, zStart + multiplier * z);

            var line = new Line(startBegin, beginLoadLine);
            distributionDirectionLineAtStart = line;
            dirtyStart = false;
            return line;
        }
        
        /// <summary>
        /// Standard counter-clockwise rotation of a point about the centre, with the angle in
        /// degrees.
        /// </summary>
        private static Point2D RotatePoint(Point2D point, Point2D centre, double angle)
        {
            var radAngle = angle * degreeToRad;
            var cosAngle = Math.Cos(radAngle);
            var sinAngle = Math.Sin(radAngle);

            var rotatedPoint = new Point2D
            {
                X = cosAngle * (point.X - centre.X)
                    - sinAngle * (point.Z - centre.Z) + centre.X,
                Z = sinAngle * (point.X - centre.X)
                    + cosAngle * (point.Z - centre.Z) + centre.Z
            };
            return rotatedPoint;
        }
    }
}
