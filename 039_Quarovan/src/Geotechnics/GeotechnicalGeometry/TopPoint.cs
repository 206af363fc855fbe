using Quarovan.Geometry;
using Quarovan.Mathematics;
using Quarovan.Standard.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Geotechnics.GeotechnicalGeometry
{
    /// <summary>
    /// Responsible for retrieving the top point for a geometry.
    /// </summary>
    [XmlOldName(new string[] { "Quarovan.Geotechnics.TopPoint" })]
    public class TopPoint
    {
        private const double cMaxvalue = 999999999.0;
        private const double cMinvalue = -999999999.0;
        private readonly GeometryData geometryManager;

        #region Public

        /// <summary>
        /// Initializes a new instance of the <see cref="TopPoint"/> class.
        /// </summary>
        /// <param name="aGeometryManager">
        /// A geometry manager.
        /// </param>
        public TopPoint(GeometryData aGeometryManager)
        {
            this.geometryManager = aGeometryManager;
        }

        /// <summary>
        /// Gets the surface count.
        /// </summary>
        public int SurfaceCount
        {
            get
            {
                return this.geometryManager.Surfaces.Count;
            }
        }

        /// <summary>
        /// Creates a top point 3d also called Geometry 3d.
        /// </summary>
        /// <param name="aX">
        /// A x.
        /// </param>
        /// <param name="aY">
        /// A y.
        /// </param>
        /// <param name="aZ">
        /// A z.
        /// </param>
        /// <returns>
        /// Point3D.
        /// </returns>
        public Point3D Get3DTopPoint(double aX, double aY, double aZ)
        {
            var point = new Point3D(aX, aY, aZ);
            return Get3DTopPoint(point);
        }

        /// <summary>
        /// Creates a top point 3d also called Geometry 3d.
        /// First the global coordinates will be converted to local coordinates.
        /// The tops of the geometries will then be calculated for given x coordinate and z coordinates.
        ///           <---------
        /// *        **          
        /// ||-------             
        /// ||
        /// ||
        /// ****************
        /// Then a sequence of line intersections will find the top indicated with the - below.
        /// The sequence of line intersections uses the line that the arrow is pointing at and the geometry which is represented with the *.
        /// </summary>
        /// <param name="aPoint">
        /// A point.
        /// </param>
        /// <returns>
        /// Point3D.
        /// </returns>
        public Point3D Get3DTopPoint(Point3D aPoint)
        {
            Point2D top = Get2DTopPoint(aPoint);

            Point3D top3D = null;
            if (top != null)
            {
                // The top is found in local coordinates and converted back, so callers get global
                // coordinates or null.
                top3D = this.geometryManager.GetGlobalCoordinate(top);
            }

            return top3D;
        }

        /// <summary>
        /// Creates the nearest top point 3d also called nearest Geometry 3d.
        /// </summary>
        /// <param name="aX">
        /// A x.
        /// </param>
        /// <param name="aY">
        /// A y.
        /// </param>
        /// <param name="aZ">
        /// A z.
        /// </param>
        /// <returns>
        /// Point3D.
        /// </returns>
        public Point3D GetNearest3DTopPoint(double aX, double aY, double aZ)
        {
            var point = new Point3D(aX, aY, aZ);
            return GetNearest3DTopPoint(point);
        }

        /// <summary>
        /// Gets the nearest 3d top point.
        /// </summary>
        /// <param name="aPoint">
        /// A point.
        /// </param>
        /// <returns>
        /// Point3D.
        /// </returns>
        public Point3D GetNearest3DTopPoint(Point3D aPoint)
        {
            // An exact top is preferred; the nearest edge search only runs when there is nothing
            // at x.
            Point2D topPoint = this.Get2DTopPoint(aPoint);

            Point3D top;
            if (topPoint != null)
            {
                top = this.geometryManager.GetGlobalCoordinate(topPoint);
            }
            else
            {
                var nearestTop = this.GetNearest2DTopPoint(aPoint);
                if (nearestTop != null)
                {
                    top = this.geometryManager.GetGlobalCoordinate(nearestTop);
                }
                else
                {
                    return null;
                }
            }

            return top;
        }

        /// <summary>
        /// Creates the bounding points for the entire geometry.
        /// The converts global coordinates to local coordinates.
        /// It also converts back.
        /// </summary>
        public void Get2DBoundingPoints()
        {
            // Starting at zero means the bounds always include the origin. For example, a geometry
            // spanning X from 5 to 20 is stored as 0 to 20.
            var xMin = 0.0;
            var xMax = 0.0;
            var zMin = 0.0;
            var zMax = 0.0;

            foreach (var surface in this.geometryManager.Surfaces)
            {
                double min, max;
                min = 0;
                max = 0;

                // Determine bounds for X:
                var outerLoop = surface.OuterLoop;
                // The stored bounds are reset to zero before throwing, so they never keep values
                // from an earlier run.
                if (outerLoop == null)
                {
                    this.geometryManager.MinGeometryX = 0.0;
                    this.geometryManager.MinGeometryZ = 0.0;
                    this.geometryManager.MaxGeometryX = 0.0;
                    this.geometryManager.MaxGeometryZ = 0.0;
                    throw new Exception("Surface without outer loop");
                }

                var localPoints = outerLoop.GetLocalPoint2DList();
                // A surface whose points give an error is skipped, so it does not affect the
                // bounds.
                var err = localPoints.GetMinMax(ref min, ref max);
                if (err == MinMax.Calculated)
                {
                    xMin = Math.Min(xMin, min);
                    xMax = Math.Max(xMax, max);
                }

                err = localPoints.GetMinMax(ref min, ref max, MinMaxCordinate.Y);
                if (err == MinMax.Calculated)
                {
                    zMin = Math.Min(zMin, min);
                    zMax = Math.Max(zMax, max);
                }
            }

            this.geometryManager.MinGeometryX = xMin;
            this.geometryManager.MinGeometryZ = zMin;
            this.geometryManager.MaxGeometryX = xMax;
            this.geometryManager.MaxGeometryZ = zMax;
        }

        /// <summary>
        /// Gets the min x 3d top point.
        /// </summary>
        /// <returns>
        /// Point3D.
        /// </returns>
        public Point3D GetMinX3DTopPoint()
        {
            /*Initially filter out those things like outerloops and curves with the same
             * surface on either side or just a straight vertical line */
            var geometryCurves = new List<GeometryCurve>(this.geometryManager.Curves);
            // The filtering matches Get2DTopPoint so that only outer surface edges can become the
            // leftmost top.
            FilterLooseCurves(geometryCurves);

            var topPoint = GetMinX2DTopPoint(geometryCurves);
            return topPoint == null ? null : this.geometryManager.GetGlobalCoordinate(topPoint);
        }

        /// <summary>
        /// Gets the 2d top point.
        /// </summary>
        /// <param name="aPoint3D">
        /// A point 3d.
        /// </param>
        /// <returns>
        /// Point2D.
        /// </returns>
        public Point2D Get2DTopPoint(Point3D aPoint3D)
        {
            var localPoint = this.geometryManager.GetLocalCoordinate(aPoint3D);
            var verticalXCoordinate = localPoint.X;

            /*Initially filter out those things like outerloops and curves with the same
             * surface on either side or just a straight vertical line */
            var geometryCurves = new List<GeometryCurve>(this.geometryManager.Curves);
            FilterLooseCurves(geometryCurves);

            // Candidates come from every surface whose X range contains x, inclusive at both ends,
            // and are then limited to the curves that survived filtering.
            var intersectionCandidates = GetCurvesWithPossibleVerticalIntersection(verticalXCoordinate);

            var curvesToCheck = new List<GeometryCurve>(geometryCurves.Where(
                curve => intersectionCandidates.Contains(curve)));

            return FindTopPoint(verticalXCoordinate, curvesToCheck);
        }

        /// <summary>
        /// Creates a top point 2d also called local coordinate.
        /// </summary>
        /// <param name="aPoint">
        /// The point.
        /// </param>
        /// <returns>
        /// Point2D.
        /// </returns>
        public Point2D GetNearest2DTopPoint(Point3D aPoint)
        {
            var localPoint = this.geometryManager.GetLocalCoordinate(aPoint);
            var verticalXCoordinate = localPoint.X;

            var minimumDifference = this.GetAbsoluteMinimumDifference(verticalXCoordinate);
            // The left side is tried first. For example, with x = 12 and the nearest edge at 10,
            // the difference is 2, so x = 10 is tried and then x = 14.
            verticalXCoordinate -= minimumDifference;

            var topPoint = this.FindTopPointForX(verticalXCoordinate);
            if (topPoint == null)
            {
                // Adding twice the difference moves the probe from x - d to x + d, mirroring it to
                // the other side.
                verticalXCoordinate += 2 * minimumDifference;
                topPoint = this.FindTopPointForX(verticalXCoordinate);
            }

            return topPoint;
        }

        /// <summary>
        /// Gets the min x 2d top point.
        /// </summary>
        /// <param name="geometryCurves">
        /// The geometry curves.
        /// </param>
        /// <returns>
        /// Point2D.
        /// </returns>
        public Point2D GetMinX2DTopPoint(IEnumerable<GeometryCurve> geometryCurves)
        {
            var minimumX = 0.0;
            var maximumX = 0.0;
            // Starts at double.MaxValue so the first valid surface sets the minimum; if no surface
            // is valid it stays at MaxValue and no head matches it.
            var minXOfAllSurfaces = double.MaxValue;

            foreach (var surface in this.geometryManager.Surfaces)
            {
                var minMaxErr = surface.OuterLoop.GetLocalPoint2DList().GetMinMax(ref minimumX, ref maximumX);

                if (minMaxErr != MinMax.Calculated)
                {
                    continue;
                }

                /*
                 * This is the true minimumX between all surfaces.
                 */
                minXOfAllSurfaces = Math.Min(minXOfAllSurfaces, minimumX);
            }

            Point2D topPoint = null;

            foreach (var curve in geometryCurves)
            {
                var localHead = this.geometryManager.GetLocalCoordinate(new Point3D(
                    curve.HeadPoint.X,
                    curve.HeadPoint.Y,
                    curve.HeadPoint.Z));

                var localEnd = this.geometryManager.GetLocalCoordinate(new Point3D(
                    curve.EndPoint.X,
                    curve.EndPoint.Y,
                    curve.EndPoint.Z));

                // The check uses a 0.001 tolerance. When several curves match, the last one in the
                // list decides the result.
                if (Math.Abs(minXOfAllSurfaces - localHead.X) < 0.001)
                {
                    var globalHead = this.geometryManager.GetGlobalCoordinate(localHead);
                    topPoint = this.Get2DTopPoint(globalHead);
                }
                else if (Math.Abs(minXOfAllSurfaces - localEnd.X) < 0.001)
                {
                    var globalEnd = this.geometryManager.GetGlobalCoordinate(localEnd);
                    topPoint = this.Get2DTopPoint(globalEnd);
                }
            }

            return topPoint;
        }
        #endregion

        #region Private

        private Point2D FindTopPointForX(double verticalXCoordinate)
        {
            var intersectionCandidates = this.GetCurvesWithPossibleVerticalIntersection(verticalXCoordinate);

            var curvesToCheck = this.geometryManager.Curves.Where(curve => intersectionCandidates.Contains(curve)).ToList();
            return this.FindTopPoint(verticalXCoordinate, curvesToCheck);
        }

        private double GetAbsoluteMinimumDifference(double x)
        {
            var minimumCoordinate = new List<double>();
            var maximumCoordinate = new List<double>();
            var results = new List<double>();
            double min = 0.0;
            double max = 0.0;
            foreach (var surface in this.geometryManager.Surfaces)
            {
                var err = surface.OuterLoop.GetLocalPoint2DList().GetMinMax(ref min, ref max);
                if (err == MinMax.Calculated)
                {
                    minimumCoordinate.Add(min);
                    maximumCoordinate.Add(max);
                }
            }

            // Values that are both a minimum and a maximum are joints between neighbouring
            // surfaces and are dropped; the rest are outer edges. The j and k decrements re-check
            // the shifted indices after a removal.
            for (var j = 0; j < minimumCoordinate.Count; j++)
            {
                for (var k = 0; k < maximumCoordinate.Count; k++)
                {
                    if (minimumCoordinate.Contains(maximumCoordinate[k]))
                    {
                        if (k > -1)
                        {
                            maximumCoordinate.Remove(maximumCoordinate[k]);
                        }

                        if (j > -1)
                        {
                            minimumCoordinate.Remove(minimumCoordinate[j]);
                        }

                        j--;
                        k--;
                    }
                    else
                    {
                        results.Add(maximumCoordinate[k]);
                    }
                }
            }

            results.AddRange(minimumCoordinate);
            // The result is the distance from x to the nearest outer edge, or 0 when there are no
            // edges, in which case both probes in GetNearest2DTopPoint use the same x.
            return results.Count > 0 ? results.Select(xValue => Math.Abs(x - xValue)).Min() : 0;
        }

        private void FilterLooseCurves(ICollection<GeometryCurve> listToBeFiltered)
        {
            var removalCandidates = new List<GeometryCurve>();

            foreach (var surface in this.geometryManager.Surfaces)
            {
                // Curves of inner loops are always removed, so holes never supply a top point.
                foreach (var loop in surface.InnerLoops)
                {
                    removalCandidates.AddRange(loop.CurveList);
                }
            }

            /* Add to the removal candidates. */
            foreach (var curve in listToBeFiltered.Where(curve => !removalCandidates.Contains(curve)
                 && ShouldFilterOutCurve(curve)))
            {
                removalCandidates.Add(curve);
            }

            // Removal runs after the query over the list has finished, because changing the list
            // during that query would break it.
            foreach (var removable in removalCandidates)
            {
                listToBeFiltered.Remove(removable);
            }
        }

        private static bool ShouldFilterOutCurve(GeometryCurve curve)
        {
            // A curve with the same surface on both sides, including null on both sides, counts as
            // loose and is always dropped.
            var isLooseCurve = curve.SurfaceAtLeft == curve.SurfaceAtRight;
            // A curve shared by two surfaces is internal, so it can never be the ground top.
            var isCurveWithTwoSurfaces = curve.SurfaceAtLeft != null && curve.SurfaceAtRight != null;

            if (isLooseCurve || isCurveWithTwoSurfaces)
            {
                return true;
            }

            // Curves with exactly one surface attached are kept unless they are vertical, since a
            // vertical curve gives no single top at its x.
            return curve.HeadPoint.X.IsNearEqual(curve.EndPoint.X);
        }

        private List<GeometryCurve> GetCurvesWithPossibleVerticalIntersection(double verticalLineX)
        {
            var intersectionCandidates = new List<GeometryCurve>();
            foreach (var surface in this.geometryManager.Surfaces)
            {
                double minX = 0.0;
                double maxX = 0.0;

                var outerLoop = surface.OuterLoop;
                var listOfPoints = outerLoop.GetLocalPoint2DList();
                var err = listOfPoints.GetMinMax(ref minX, ref maxX);

                if (err == MinMax.Calculated
                    && verticalLineX.IsLessThanOrEqualTo(maxX)
                    && verticalLineX.IsGreaterThanOrEqualTo(minX))
                {
                    intersectionCandidates.AddRange(outerLoop.CurveList);
                }
            }

            return intersectionCandidates;
        }

        private Point2D FindTopPoint(double x, IEnumerable<GeometryCurve> curvesToCheck)
        {
            var intersections = new List<Point2D>();
            foreach (var geometryCurve in curvesToCheck)
            {
                var head = new Point3D
                    (geometryCurve.HeadPoint.X, geometryCurve.HeadPoint.Y, geometryCurve.HeadPoint.Z);

                var end = new Point3D
                    (geometryCurve.EndPoint.X, geometryCurve.EndPoint.Y, geometryCurve.EndPoint.Z);
                intersections.AddRange(this.FindIntersections(head, end, x));
            }

            // Intersections are ranked by local Y, so the highest point on the vertical line wins;
            // with no intersections the result is null.
            return intersections.OrderByDescending(i => i.Y).FirstOrDefault();
        }

        private IList<Point2D> FindIntersections(Point3D aHeadpoint, Point3D aEndPoint, double x)
        {
            var intersectionPointsList = new List<Point2D>();
            // The probe is a vertical segment at x spanning plus and minus 999999999, so any curve
            // lying within that height range can be hit.
            var headPoint = new Point2D(x, cMaxvalue);
            var endPoint = new Point2D(x, cMinvalue);

            var localPoint3DHead = this.geometryManager.GetLocalCoordinate(aHeadpoint);
            var localPoint3DEnd = this.geometryManager.GetLocalCoordinate(aEndPoint);

            var intersection = new Point2D();

            switch (Routines2D.DetermineIf2DLinesIntersectStrickly(
                headPoint, endPoint, localPoint3DHead, localPoint3DEnd, ref intersection))
            {
                /* lines intersect */
                case LineIntersection.IsIntersecting:
                    intersectionPointsList.Add(intersection);
                    break;
                /* lines are parallel or collinear */
                case LineIntersection.IsParallel:
                case LineIntersection.IsLineCollinear:

                    /*Forked out to be able to make an if statement 
                     * that is not outsmarted by precision */
                    var doesPointExistInStartOfLine = Routines2D.DoesPointExistInLine(
                        headPoint, endPoint, localPoint3DHead, 0.001);

                    var doesPointExistInEndOfLine = Routines2D.DoesPointExistInLine(
                        headPoint, endPoint, localPoint3DEnd, 0.001);

                    // A curve lying along the vertical probe contributes both of its endpoints,
                    // but only when both lie within 0.001 of the probe; a parallel curve away from
                    // it adds nothing.
                    if (doesPointExistInStartOfLine && doesPointExistInEndOfLine)
                    {
                        intersectionPointsList.Add(localPoint3DHead);
                        intersectionPointsList.Add(localPoint3DEnd);
                    }

                    break;
                default:
                    break;
            }

            return intersectionPointsList;
        }
        #endregion
    }
}
