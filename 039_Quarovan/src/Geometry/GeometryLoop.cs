using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Units;

namespace Quarovan.Geometry
{
    /// <summary>
    /// A closed contour
    /// </summary>
    [XmlObjectType("Loop")]
    public class GeometryLoop : GeometryPointString
    {
        /// <summary>
        /// CurveList is an array containing the unique <see cref="GeometryCurve"/> objects that define this loop.
        /// </summary>
        [PropertyOrder(4)]
        public List<GeometryCurve> CurveList { get; } = new List<GeometryCurve>();

        /// <summary>
        /// Points is filled from CurveList on first read and then kept; curves added while the list
        /// is non-empty do not appear in it.
        /// </summary>
        [XmlIgnore]
        [ReadOnly(true)]
        public override IList<GeometryPoint> Points
        {
            get
            {
                // An empty list is the only trigger for rebuilding, so a loop with no curves
                // rebuilds, to nothing, on every read.
                if (base.Points.Count == 0)
                {
                    PopulateLoopPointList();
                }

                return base.Points;
            }
        }

        /// <summary>
        /// Checks if loop defined from <see cref="GeometryCurve"/>s is closed.
        /// </summary>
        /// <returns>True if loop is closed</returns>
        public bool IsLoop()
        {
            // Fewer than three curves can never close a loop. Only the first and last curves are
            // compared, and by reference, so they must share the same point object, not just a
            // coincident location.
            if (CurveList.Count <= 2)
            {
                return false;
            }
            var firstCurve = CurveList[0];
            var lastCurve = CurveList[CurveList.Count - 1];
            if (firstCurve.HeadPoint == lastCurve.HeadPoint ||
                firstCurve.HeadPoint == lastCurve.EndPoint ||
                firstCurve.EndPoint == lastCurve.HeadPoint ||
                firstCurve.EndPoint == lastCurve.EndPoint)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a GeometryPoint (compiled from the head points of <see cref="GeometryCurve"/>s) based on a loop index
        /// </summary>
        /// <param name="aIndex"></param>
        /// <returns>A GeometryPoint object.</returns> 
        public GeometryPoint GetPointAtLoopIndex(int aIndex)
        {
            // The index runs over Points, not CurveList; for a closed loop of n curves both counts
            // are n.
            return Points[aIndex];
        }

        /// <summary>
        /// Returns a list of the local point at the loop defined by GeometryPointString.
        /// </summary>
        /// <returns></returns>
        public List<Point2D> GetLocalPoint2DList()
        {
            // Projects onto the XZ plane and drops Y, so every area and orientation test here
            // works in X and Z.
            return Points.Select(loopPoint => new Point2D(loopPoint.X, loopPoint.Z)).ToList();
        }
        /// <summary>
        /// Determines if loop is built up clockwise.
        /// </summary>
        /// <exception cref="NotEnoughUniquePointsException">Not enough (3) unique points on the loop to determine orientation.</exception>
        /// <exception cref="InvalidOperationException">Cannot determine if loop is clockwise if checked location forms a straight line with its neighboring vectors.</exception>
        /// <returns>True if loop is clockwise.</returns>
        public bool IsClockWise()
        {
            var clockwise = Routines2D.IsClockWise(GetLocalPoint2DList());
            if (clockwise == Clockwise.NotEnoughUniquePoints)
            {
                throw new NotEnoughUniquePointsException();
            }
            if (clockwise == Clockwise.PointsOnLine)
            {
                throw new InvalidOperationException("Cannot determine if loop is clockwise if " +
                                                    "checked location forms a straight line with its neighboring vectors.");
            }
            return clockwise == Clockwise.IsClockwise;
        }

        /// <summary>
        /// Determines if a point lies within loop area.
        /// </summary>
        /// <param name="aPoint">A <see cref="GeometryPoint"/> object.</param>
        /// <returns>True if point lies within the loop area.</returns> 
        public bool IsPointInLoopArea(GeometryPoint aPoint)
        {
            // Any result other than Outside counts as inside.
            return (Routines2D.CheckIfPointIsInPolygon(GetLocalPoint2DList(), aPoint.X, aPoint.Z) != Mathematics.PointInPolygon.OutsidePolygon);
        }

        /// <summary>
        /// Determines if a <see cref="GeometryLoop"/> has an area.
        /// </summary>
        /// <returns>Boolean</returns>
        public bool HasArea()
        {
            // This tests the curve count, not the point count; three curves are needed before any
            // point is examined.
            if (CurveList.Count < 3)
            {
                return false;
            }

            List<GeometryPoint> pointList = new List<GeometryPoint>();
            pointList.AddRange(Points);
            // Repeat the first point so the closing edge back to the start is included in the sum.
            pointList.Add(pointList[0]);

            // sum of all segments holds area inside loop (minus the area outside the loop)
            var area = 0.0;
            for (var i = 1; i < pointList.Count; i++)
            {
                // Shoelace term; the sum is twice the signed area. The unit square
                // (0,0),(1,0),(1,1),(0,1) gives 0+1+1+0 = 2.
                area += pointList[i - 1].X * pointList[i].Z - pointList[i - 1].Z * pointList[i].X; 
            }

            // The tolerance applies to twice the area, so loops with less than 5e-7 of area count
            // as having none.
            return Math.Abs(area) > (0.000001);
        }

        /// <summary>
        /// Calculates the loop area based on the unique points represented by <see cref="CurveList"/>s.
        /// </summary>
        /// <returns>If <see cref="CurveList"/> is less than 3 a zero is returned.</returns>
        /// <returns>
        /// The loop area based on the unique points represented by <see cref="CurveList"/>s.
        /// </returns>
        public double Area()
        {
            if (CurveList.Count < 3)
            {
                return 0;
            }

            var pointList = GetLocalPoint2DList();
            // Close the polygon as in HasArea; the absolute value makes the result independent of
            // orientation.
            pointList.Add(pointList[0]);

            var area = Routines2D.Determine2DPolygonArea(pointList);
            return Math.Abs(area);
        }

        /// <summary>
        /// Determines if a new <see cref="GeometryCurve"/> must be added or if its points already exist in the preexisting curve in <see cref="CurveList"/>
        /// </summary>
        /// <param name="curve"></param>
        /// <returns>True if curve is unique.</returns>
        public bool IsCurveUnique(GeometryCurve curve)
        {
            foreach (var internalCurve in CurveList)
            {
                // This compares locations within GeometryPoint.Precision, unlike the reference
                // checks in IsLoop and PopulateLoopPointList, and a reversed curve counts as a
                // duplicate.
                if ((internalCurve.HeadPoint.LocationEquals(curve.HeadPoint) &&
                    internalCurve.EndPoint.LocationEquals(curve.EndPoint)) ||
                    (internalCurve.HeadPoint.LocationEquals(curve.EndPoint) &&
                    internalCurve.EndPoint.LocationEquals(curve.HeadPoint)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The loop point consist out of all the unique points of the underlying curves in the order as they appear in the curve list.
        /// Makes a local copy of the list.
        /// </summary>
        private void PopulateLoopPointList()
        {
            if (base.Points.Count > 0)
            {
                return;
            }

            // Curves are chained by reference: each curve must share a point object with the last
            // point added, and its other end is then appended.
            for (var i = 0; i < CurveList.Count; i++)
            {
                if (i == 0)
                {
                    base.Points.Add(CurveList[i].HeadPoint);
                    base.Points.Add(CurveList[i].EndPoint);
                    continue;
                }
                if (CurveList[i].HeadPoint == base.Points[base.Points.Count - 1])
                {
                    base.Points.Add(CurveList[i].EndPoint);
                }
                else if (CurveList[i].EndPoint == base.Points[base.Points.Count - 1])
                {
                    base.Points.Add(CurveList[i].HeadPoint);
                }
                else
                {
                    /* This curve is not aligned with the loop.
                     * We need to find out where it needs to be inserted to keep the loop have sorted points so that the proper area can be calculated.
                     * So the curve might fit on either side 
                     */
                    // if there are only 2 points then just revere the order of the loop
                    if (base.Points.Count == 2)
                    {
                        // With only the first curve placed, reversing lets the next curve attach
                        // at the first curve's head. Once the chain is longer, a curve touching
                        // neither end adds nothing.
                        base.Points.Reverse();
                    }

                    if (CurveList[i].HeadPoint == base.Points[base.Points.Count - 1])
                    {
                        base.Points.Add(CurveList[i].EndPoint);
                    }
                    else if (CurveList[i].EndPoint == base.Points[base.Points.Count - 1])
                    {
                        base.Points.Add(CurveList[i].HeadPoint);
                    }
                }
            }

            // A closed chain ends on its first point again, so drop the repeat. Curves A-B, B-C,
            // C-A give A,B,C,A, stored as A,B,C.
            if (base.Points.Count > 0 && base.Points[0] == base.Points[base.Points.Count - 1])
            {
                base.Points.RemoveAt(base.Points.Count - 1);
            }
        }

        /// <summary>
        /// Thrown when there aren't enough unique points on the loop to determine orientation.
        /// </summary>
        public class NotEnoughUniquePointsException : InvalidOperationException
        {
            public NotEnoughUniquePointsException() : base(
                "At least 3 unique points are required to determine if the loop is running clockwise.")
            {
            }
        }
    }
}
