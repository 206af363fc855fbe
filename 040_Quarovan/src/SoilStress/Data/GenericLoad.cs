/*
 * Describes a load on the ground surface and computes the vertical stress it causes below, its
 * moment about a point, and where its spread lines cross a given line. Subclasses derive start,
 * end, centre and force in Sync, which the base calls before every calculation and from the line
 * getters. The start and end distribution lines are cached and rebuilt only after a change of
 * position, angle or surface line sets their dirty flag. Stress spreads downward between two lines
 * tilted outward by the distribution angle from the load's ends, worked in a frame rotated by the
 * direction angle about the load centre.
 */
using System;
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Data
{
    [Serializable]
    public abstract class GenericLoad : GeometryObject
    {
        /// <summary>
        /// All stored angles are in degrees and are converted with this factor before any
        /// trigonometric call.
        /// </summary>
        private const double degreeToRad = Math.PI / 180;
        /// <summary>
        /// Scales a unit direction into a segment 10000 units long, so that intersections behave
        /// like those of an unbounded line.
        /// </summary>
        private const int multiplier = 10000;

        #region Fields

        /// <summary>
        /// GetStressAtPosition, GetVertexes and the point-load check in GetMomentRoundX call
        /// methods on this without a null check, so it must be set before they run.
        /// </summary>
        protected GeometryPointString surfaceLine;
        protected double distributionAngle;  // in degrees
        /// <summary>
        /// In degrees; at 0 the full force counts as vertical in stress and moment, and both
        /// distribution lines point straight down.
        /// </summary>
        protected double directionAngle;
        protected double xStart;
        protected double xEnd;
        protected double zStart;
        protected double zEnd;
        protected double xCentre;
        protected double zCentre;
        protected double force; // in kN/m
        /// <summary>
        /// When set, the matching cached distribution line is stale and is rebuilt on its next
        /// read.
        /// </summary>
        protected bool dirtyStart;
        protected bool dirtyEnd;

        /// <summary>
        /// Distribution Direction vector
        /// </summary>
        private double distAngleTan;

        /// <summary>
        /// Valid only while the matching dirty flag is false.
        /// </summary>
        private Line distributionDirectionLineAtStart;
        private Line distributionDirectionLineAtEnd;
        #endregion Fields

        #region Implementation of GenericLoad

        /// <summary>
        /// Constructor
        /// </summary>
        public GenericLoad()
        {
            directionAngle = 0.0;
            // Both flags start set, so the first read of either line builds it.
            dirtyStart = true;
            dirtyEnd = true;
        }

        /// <summary>
        /// Right Line to draw the distribution slopes and load lines.
        /// The left line are calculated according to this slope.
        /// </summary>
        public Line DistributionDirectionLineAtStart
        {
            get
            {
                if (dirtyStart)
                {
                    // Sync runs first so the line is built from the subclass's current start and
                    // end values.
                    Sync();
                    distributionDirectionLineAtStart = GetDistributionDirectionLineAtStart();
                }

                return distributionDirectionLineAtStart;
            }
        }

        /// <summary>
        /// Left Line to draw the distribution slopes and load lines.
        /// The Left line is calculated according to this slope.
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
        /// PointString to define the top boundary of the area
        /// where the load is lied on.
        /// </summary>
        public GeometryPointString SurfaceLine
        {
            get { return surfaceLine; }
            set
            {
                surfaceLine = value;
                dirtyStart = true;
                dirtyEnd = true;
                // Sync runs at once so heights derived from the surface follow the new line.
                Sync();
            }
        }

        /// <summary>
        /// Calculated total load. 
        /// It is the product between Pressure and the length
        /// between begin and end point.
        /// </summary>
        [Unit(UnitType.Force)]
        public double Force
        {
            get { return force; }
            // A subclass Sync may overwrite this value from its own inputs.
            set { force = value; }
        }

        /// <summary>
        /// Z-coordinate of the centre of the load
        /// </summary>
        [Unit(UnitType.Length)]
        public double ZCentre
        {
            get { return zCentre; }
            set { zCentre = value; }
        }

        /// <summary>
        /// X-coordinate of the centre of the load
        /// </summary>
        [Unit(UnitType.Length)]
        public double XCentre
        {
            get { return xCentre; }
            set { xCentre = value; }
        }
        /// <summary>
        /// X coordinate of the start point of load
        /// </summary>
        [Unit(UnitType.Length)]
        public double XStart
        {
            get { return xStart; }
            set
            {
                xStart = value;
                // Only the start line goes stale here; Sync is not called, so derived heights
                // refresh on the next calculation or line read.
                dirtyStart = true;
            }
        }

        /// <summary>
        /// X coordinate of the end point of load
        /// </summary>
        [Unit(UnitType.Length)]
        public double XEnd
        {
            get { return xEnd; }
            set
            {
                xEnd = value;
                dirtyEnd = true;
            }
        }

        /// <summary>
        /// Distribution angle of the loads into the ground to be stressed
        /// </summary>
        [Unit(UnitType.Angle)]
        public double DistributionAngle
        {
            get { return distributionAngle; }
            set
            {
                distributionAngle = value;
                // The tangent is cached only in this setter and drives the spread width in
                // GetStressAtPosition; for example 45 degrees gives 1.
                distAngleTan = Math.Tan(distributionAngle * degreeToRad);
                dirtyStart = true;
                dirtyEnd = true;
            }
        }

        /// <summary>
        /// Direction angle of the loads, positive in anticlockwise direction
        /// with respect to positive X axis
        /// </summary>
        [Unit(UnitType.Angle)]
        public double DirectionAngle
        {
            get { return directionAngle; }
            set
            {
                directionAngle = value;
                dirtyStart = true;
                dirtyEnd = true;
            }
        }

        #endregion Implementation of GenericLoad

        #region Implemetation of Standard class

        /// <summary>
        /// Example: a uniform load from 0 to 4 with force 40 on flat ground at z 0, direction 0 and
        /// distribution 45 degrees, gives 40 / (4 + 2 + 2) = 5 at (2, -2).
        /// </summary>
        public double GetStressAtPosition(double x, double z)
        {
            double stressAtPosition = 0.0; // in kPa
            Sync();
            bool isPointLoad = false;
            // Exact equality of both coordinates marks a point load.
            if (xStart.Equals(xEnd) && zEnd.Equals(zStart))
            {
                isPointLoad = true;
                var zlevelOfCentrePoint = SurfaceLine.GetZatX(xCentre);
                // A point load lying above the surface adds no stress anywhere.
                if (zCentre > zlevelOfCentrePoint + 1e-06)
                {
                    return 0;
                }
            }
            var zlevelOfPoint = SurfaceLine.GetZatX(x);
            // Only points at or below the surface, within 1e-06, receive stress.
            if (z < zlevelOfPoint + 1e-06)
            {
                var point = new Point2D(x, z);
                var startPoint = new Point2D(xStart, zStart);
                var endPoint = new Point2D(xEnd, zEnd);
                var centre = new Point2D(xCentre, zCentre);
                // Rotating about the centre turns the load base and the point into a frame where
                // the force acts along the rotated Z axis.
                var startRotatedPoint = RotatePoint(startPoint, centre, directionAngle);
                var endRotatedPoint = RotatePoint(endPoint, centre, directionAngle);
                var rotatedPoint = RotatePoint(point, centre, directionAngle);
                // x1 and x2 are the widening on each side at the point's depth below the ends, for
                // example (0 - (-2)) * 1 = 2 for a depth of 2 at 45 degrees.
                var x1 = (startRotatedPoint.Z - rotatedPoint.Z)*distAngleTan;
                var x2 = (endRotatedPoint.Z - rotatedPoint.Z)*distAngleTan;

                // The point must lie between the two spread lines, from start minus x1 to end plus
                // x2, with a 1e-06 tolerance.
                if (rotatedPoint.X >= startRotatedPoint.X - x1 - (1e-06) &&
                    rotatedPoint.X <= endRotatedPoint.X + x2 + (1e-06))
                {
                    var Lb = (endRotatedPoint.X - startRotatedPoint.X);
                    // In case of line Load find distibution to rotated stress/kN

                    if (isPointLoad && (x1 + x2).AlmostZero(1e-06) &&
                        Math.Abs(rotatedPoint.X - xCentre).AlmostZero(1e-06) &&
                        (rotatedPoint.Z < zCentre))
                    {
                        Lb = 1.0;
                    }
                    // A zero total width, such as a point load with no spread off its vertical,
                    // leaves the stress at 0 and avoids dividing by zero.
                    if (!(Lb + x1 + x2).AlmostZero(1e-06))
                    {
                        stressAtPosition = force/(Lb + x1 + x2);
                        // Only the force component along the rotated vertical is kept, for example
                        // cos 60 degrees halves it.
                        stressAtPosition *= Math.Cos(directionAngle*degreeToRad);
                    }
                }
            }
            return stressAtPosition;
        }

        /// <summary>
        /// Example: force 40 on 0 to 4, direction 0, a circle spanning 2 to 10 and xPoint 5 give
        /// overlap 2 to 4, fraction 0.5, vertical force -20, arm -2 and moment 40.
        /// </summary>
        public double GetMomentRoundX(double xPoint, double zPoint, double xCircleEntry, double xCircleExit)
        {
            Sync();
            // For a point load, if the surface point at the circle entry is nearer to the given
            // point than the load centre is, the moment is 0.
            if (xStart.Equals(xEnd) && zEnd.Equals(zStart))
            {
                var zCircleEntry = SurfaceLine.GetZatX(xCircleEntry);
                var distanceCircleEntry = Math.Sqrt(Math.Pow(xPoint - xCircleEntry, 2) + Math.Pow(zPoint - zCircleEntry, 2));
                var distanceCenter = Math.Sqrt(Math.Pow(xPoint - (xCentre), 2) + Math.Pow((zPoint - zCentre), 2));
                if (distanceCircleEntry < distanceCenter)
                {
                    return 0;
                }
            }
            double minXCric;
            double maxXCric;
            // Both ranges are sorted so the overlap test works whichever way the circle or the
            // load runs.
            if (xCircleEntry < xCircleExit)
            {
                minXCric = xCircleEntry;
                maxXCric = xCircleExit;
            }
            else
            {
                maxXCric = xCircleEntry;
                minXCric = xCircleExit;
            }
            double minXLoad;
            double maxXLoad;
            if (XStart < XEnd)
            {
                minXLoad = XStart;
                maxXLoad = XEnd;
            }
            else
            {
                maxXLoad = XStart;
                minXLoad = XEnd;
            }

            // With no horizontal overlap the load adds no moment.
            if (maxXCric < minXLoad || minXCric > maxXLoad)
                return 0;

            var xmin = Math.Max(minXCric, minXLoad);
            var xmax = Math.Min(maxXCric, maxXLoad);

            // The overlapped fraction of the load's width scales the vertical force; a zero-width
            // overlap, as for a point load, keeps the whole force.
            var partialForce = 1.0;
            if (!(xmax - xmin).Equals(0.0))
            {
                partialForce = (xmax - xmin)/(xEnd - xStart);
            }
            var totalForce = -force * Math.Cos(directionAngle * degreeToRad) * partialForce;
            // The vertical part acts at the midpoint of the overlap.
            var totalMomentX = (xmin + xmax)/2.0 - xPoint;
            var heightOfForce = zPoint - zCentre;
            // The horizontal part uses the whole force, acting at the lever zPoint minus zCentre.
            var totalMomentZ = force *Math.Sin(directionAngle * degreeToRad);
            return (totalForce * totalMomentX) - (heightOfForce * totalMomentZ);
        }

        /// <summary>
        /// Returns where the line through p0 along v0 crosses the load base and both distribution
        /// lines, in that order, keeping only crossings inside the X range of the surface line.
        /// </summary>
        public IEnumerable<Point2D> GetVertexes(Point2D p0, Point2D v0)
        {
            Sync();
            var retList = new List<Point2D>();

            double maxX = surfaceLine.GetMaxX();
            double minX = surfaceLine.GetMinX();

            // The direction v0 is stretched by the multiplier to act as an unbounded line.
            var key = new Line(
                p0,
                new Point2D(p0.X + multiplier * v0.X, p0.Z + multiplier * v0.Z));

            // These calls rebuild the distribution lines and also refresh the caches and clear the
            // dirty flags.
            var start = GetDistributionDirectionLineAtStart().GetIntersectPointXz(key);
            var end = GetDistributionDirectionLineAtEnd().GetIntersectPointXz(key);

            var base_ = new Line(
                new Point2D(xStart, zStart),
                new Point2D(xEnd, zEnd));

            var base_point = base_.GetIntersectPointXz(key);

            // Intersections may be null and are then skipped.
            if (base_point != null && base_point.X >= minX && base_point.X <= maxX) retList.Add(base_point);
            if (start != null && start.X >= minX && start.X <= maxX) retList.Add(start);
            if (end != null && end.X >= minX && end.X <= maxX) retList.Add(end);
            return retList;
        }

        #endregion Implemetation of Standard class

        #region Methods

        /// <summary>
        /// The base derives nothing; subclasses fill start, end, centre and force here.
        /// </summary>
        protected virtual void Sync()
        {
        }        

        /// <summary>
        /// Rotates anticlockwise in the X-Z plane about the centre by an angle in degrees, for
        /// example (1, 0) about the origin by 90 gives (0, 1).
        /// </summary>
        private static Point2D RotatePoint(Point2D point, Point2D centre, double angle)
        {
            var angleInRad = angle * degreeToRad;
            var cosTheta = Math.Cos(angleInRad);
            var sinTheta = Math.Sin(angleInRad);
            var retPoint = new Point2D()
            {
                X = (cosTheta * (point.X - centre.X) - sinTheta * (point.Z - centre.Z) + centre.X),
                Z = (sinTheta * (point.X - centre.X) + cosTheta * (point.Z - centre.Z) + centre.Z)
            };
            return retPoint;
        }

        private Line GetDistributionDirectionLineAtEnd()
        {
            // Calculate point 2 based on directionAngle.
            var position = new Point2D(xEnd, zEnd);
            // The angle -directionAngle + distributionAngle - 90 tilts the straight-down direction
            // toward +X, for example -45 degrees for a 45 degree spread, which points down and to
            // the right.
            var slopeVector = new Point2D(
                Math.Cos((-directionAngle + distributionAngle - 90) * (degreeToRad)),  // x component
                Math.Sin((-directionAngle + distributionAngle - 90) * (degreeToRad))); // z component 
            var point2 = new Point2D(
                xEnd + multiplier * slopeVector.X,  // x component
                zEnd + multiplier * slopeVector.Z); // z component 
            var distributionLine = new Line(position, point2);
            // Storing the line and clearing the flag keeps the getter's cache in step.
            distributionDirectionLineAtEnd = distributionLine;
            dirtyEnd = false;
            return distributionLine;
        }

        private Line GetDistributionDirectionLineAtStart()
        {
            // Calculate point 2 based on directionAngle.
            var position = new Point2D(xStart, zStart);
            // Here the spread is subtracted, tilting toward -X, for example -135 degrees, which
            // points down and to the left.
            var slopeVector = new Point2D(
                Math.Cos((-directionAngle - distributionAngle - 90) * (degreeToRad)),  // x component
                Math.Sin((-directionAngle - distributionAngle - 90) * (degreeToRad))); // z component 
            var point2 = new Point2D(
                xStart + multiplier * slopeVector.X,  // x component
                zStart + multiplier * slopeVector.Z); // z component 
            var distributionLine = new Line(position, point2);
            distributionDirectionLineAtStart = distributionLine;
            dirtyStart = false;
            return distributionLine;
        }

        #endregion Methods
    }
}
