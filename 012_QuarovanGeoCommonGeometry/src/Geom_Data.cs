/*
 * Holds a 2D soil geometry model and derives its top surface line. The model is a set of points,
 * curves, loops and surfaces plus a boundary box. To build the surface line it keeps curves owned
 * by exactly one loop, drops those lying on the box's left, right or bottom edge, and walks
 * connected curves from the leftmost edge towards Right. The model also checks points for
 * near-duplicates, reports a missing surface, and finds surface heights by crossing a vertical
 * segment with the surfaces' outer loops. GeometryLoop turns its curve list into a point list
 * lazily, and GeometryPoint is a vertex compared within a tolerance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// DGeoStability GeometryData. This class contains the GeometryData model that is used
    /// for the entire model environment.
    /// </summary>
    [XmlOldName(new[] { "Quarovan.Geotechnics.GeometryData" })]
    public class GeometryData : GeometryObject
    {
        #region private fields

        /// <summary>
        /// List of all geometry points used, including left and right points used to define a boundary box
        /// </summary>
        private readonly List<Point2D> pointDataList = new List<Point2D>();

        // Cached surface line; CreateSurfaceLinePointString refills its CalcPoints and the
        // SurfaceLine getter decides when to rebuild it.
        private readonly GeometryPointString surfaceLine = new GeometryPointString();
        // Re-entry guard: UpdateSurfaceLine returns at once while this is set, and clears it again
        // after the point string is built.
        private bool updatingSurfaceLine;
        // Repairer id and property name attached to each near-duplicate point result from
        // ValidateGeometry.
        private const string sameStartAndEndPointRepairerId = "Same start and end point";
        private const string sameStartAndEndPointRepairerPropertyName = "Points";

        // Repairer id and property name attached to the result ValidateGeometry adds when there
        // are no surfaces.
        private const string noSoilRepairerId = "No Soil";
        private const string noSoilRepairerPropertyName = "None";
        // NaN means Top has not been computed yet; the Top getter fills it from the points once
        // and returns the cached value afterwards.
        private double top = Double.NaN;

        #endregion

        #region public properties

        /// <summary>
        /// List of all curves of the geometry model
        /// </summary>
        public List<GeometryCurve> Curves { get; } = new List<GeometryCurve>();

        /// <summary>
        /// List of all loops of the geometry model
        /// </summary>
        public List<GeometryLoop> Loops { get; } = new List<GeometryLoop>();

        /// <summary>
        /// List of all surfaces of the geometry model
        /// </summary>
        public List<GeometrySurface> Surfaces { get; } = new List<GeometrySurface>();

        /// <summary>
        /// True once the bottom was lowered for the calculation; <see cref="OriginalBottom"/> holds the bottom before.
        /// </summary>
        [XmlIgnore]
        public bool IsBottomAdjusted { get; set; }

        [XmlIgnore]
        public double OriginalBottom { get; set; }

        
        // Rebuilds before returning when the line is empty, or when surfaces exist but the line
        // holds only two points; with an empty Points list the cached line is returned untouched.
        public virtual GeometryPointString SurfaceLine
        {
            get
            {
                if (surfaceLine.CalcPoints.Count == 0 || (Surfaces.Count > 0 && surfaceLine.CalcPoints.Count == 2))
                {
                    if (pointDataList.Count > 0)
                    {
                        UpdateSurfaceLine();
                    }
                }

                return surfaceLine;
            }
        }

        // Adds one error for each group of points lying within 0.001 of another distinct point in
        // both X and Z, and one error when Surfaces is empty; the array is empty when both checks
        // pass.
        [ValidateAttribute]
        public ValidationResult[] ValidateGeometry()
        {
            List<ValidationResult> validationResults = new List<ValidationResult>();

            // Compares every ordered pair of points, so the work grows with the square of the
            // point count.
            foreach (Point2D point1 in Points)
            {
                foreach (Point2D point2 in Points)
                {
                    // Only the very same object is skipped; two separate objects at one location
                    // are still compared and reported.
                    if (ReferenceEquals(point1, point2))
                    {
                        continue;
                    }

                    // Suppresses the mirror pair. For A=(0,0) and B=(0.0005,0), pass A–B adds a
                    // result with subject B; in pass B–A that result's subject equals point1, so
                    // the pair yields one error, not two.
                    var sameRepairFailed = false;
                    foreach (var validationResult in validationResults)
                    {
                        if (validationResult.Subject == point1)
                        {
                            sameRepairFailed = true;
                        }
                    }

                    if (!sameRepairFailed && Math.Abs(point1.X - point2.X) < 0.001 && Math.Abs(point1.Z - point2.Z) < 0.001)
                    {
                        // The result's subject is point2, which is what the check above later
                        // matches against point1.
                        validationResults.Add(new ValidationResult(ValidationResultType.Error, point1 + " and " + point2 + " values are same.", point2, sameStartAndEndPointRepairerPropertyName, sameStartAndEndPointRepairerId));
                    }
                }
            }

            if (Surfaces.Count < 1)
            {
                // The subject is the whole model, since no single point is at fault.
                validationResults.Add(new ValidationResult(ValidationResultType.Error,
                    "No soil surface available.", this, noSoilRepairerPropertyName, noSoilRepairerId));
            }

            return validationResults.ToArray();
        }

        /// <summary>
        /// Synchronizes loops with loops in surfaces (valid for IIncludeBoundaries)
        /// </summary>
        public void SynchronizeLoops()
        {
            // Starts from an empty Loops list so loops of surfaces no longer present do not stay
            // behind.
            DeleteAllLoops();

            foreach (GeometrySurface surface in Surfaces)
            {
                // Only outer loops that IsLoop accepts are copied; inner loops and open curve
                // chains are left out.
                if (surface.OuterLoop != null && surface.OuterLoop.IsLoop())
                {
                    Loops.Add(surface.OuterLoop);
                }
            }
        }

        public override string ToString()
        {
            // Display text comes from LocalizationManager under the key "GeometryData", not from
            // Name.
            return LocalizationManager.GetTranslatedText(this, "GeometryData");
        }

        #endregion

        /// <summary>
        /// Contains all points that are saved in the file as DGeoStability prepared data.
        /// These points might differ from the calculation points.
        /// </summary>
        [XmlArray("Points")]
        [ValidateAttribute]
        public IList<Point2D> Points => pointDataList;

        // The appended sentinel keeps Min from throwing on an empty list, so with no points this
        // returns double.MaxValue.
        [XmlIgnore]
        public double MinGeometryPointsX => Points.Select((geometryPoint) => geometryPoint.X).Concat(new[] { double.MaxValue }).Min();

        [XmlIgnore]
        public double MinGeometryPointsZ => Points.Select((geometryPoint) => geometryPoint.Z).Concat(new[] { double.MaxValue }).Min();

        // Likewise the Max variants return double.MinValue when Points is empty.
        [XmlIgnore]
        public double MaxGeometryPointsX => Points.Select((geometryPoint) => geometryPoint.X).Concat(new[] { double.MinValue }).Max();

        [XmlIgnore]
        public double MaxGeometryPointsZ => Points.Select((geometryPoint) => geometryPoint.Z).Concat(new[] { double.MinValue }).Max();

        /// <summary>
        /// The distance in meters of the boundary box at the left side of the geometry
        /// </summary>
        [Unit(UnitType.Distance1D)]
        public double Left { get; set; }
        /// <summary>
        /// The distance in meters of the boundary box at the right side of the geometry
        /// </summary>
        [Unit(UnitType.Distance1D)]
        public double Right { get; set; } = 50;

        /// <summary>
        /// The distance in meters of the boundary box at the top of the geometry
        /// </summary>
        public double Top
        {
            get
            {
                // Computed from the highest point Z only while top is still NaN; later point edits
                // and Rebox leave the cached value as it is, and it stays NaN while Points is
                // empty.
                if (Double.IsNaN(top) && Points.Count > 0)
                {
                    top = Points.Max(p => p.Z);
                }

                return top;
            }
        }

        /// <summary>
        /// The distance in meters of the boundary box in the bottom of the geometry
        /// </summary>
        [Unit(UnitType.Distance1D)]
        public double Bottom { get; set; } = -10;

        // Points whose X lies within 0.001 of Left; GetTopCurves uses this, with GetRightPoints,
        // to decide whether the box edges are occupied.
        private List<Point2D> GetLeftPoints()
        {
            return pointDataList.Where(gp => Math.Abs(gp.X - Left) < 0.001).ToList();
        }

        private List<Point2D> GetRightPoints()
        {
            return pointDataList.Where(point => Math.Abs(point.X - Right) < 0.001).ToList();
        }

        // The height is measured from Bottom and capped at 20, not taken from Top. For Left 0,
        // Right 50, Bottom -10 the bounds are (0, 50, -10, 10).
        public override GeometryBounds GetGeometryBounds()
        {
            return new GeometryBounds(Left, Right, Bottom, Bottom + Math.Min(Right - Left, 20));
        }

        // Fits Left, Right and Bottom to the extreme point coordinates and leaves Top unchanged.
        // With no points they become double.MaxValue, double.MinValue and double.MaxValue.
        public void Rebox()
        {
            double left = Double.MaxValue;
            double right = Double.MinValue;
            double bottom = Double.MaxValue;
            double top = Double.MinValue;

            foreach (Point2D point in pointDataList)
            {
                left = Math.Min(point.X, left);
                right = Math.Max(point.X, right);
                bottom = Math.Min(point.Z, bottom);
                top = Math.Max(point.Z, top);
            }

            Bottom = bottom;
            Left = left;
            Right = right;
        }

        private void DeleteAllLoops()
        {
            Loops.Clear();
        }

        // The bool is true only for LineIntersection.Intersects; intersect is replaced whenever
        // the routine hands back a non-null point, so callers read it only on true.
        private static bool CheckIfIntersectStricktly(Point2D beginPoint1, Point2D endPoint1, Point2D beginPoint2, Point2D endPoint2, ref Point2D intersect)
        {
            Point2D localIntersect;
            LineIntersection lineIntersect = Routines2D.DetermineIf2DLinesIntersectStrickly(beginPoint1.X, beginPoint1.Z, endPoint1.X, endPoint1.Z, beginPoint2.X, beginPoint2.Z, endPoint2.X, endPoint2.Z, out localIntersect);

            if (localIntersect != null)
            {
                intersect = localIntersect;
            }

            return lineIntersect == LineIntersection.Intersects;
        }
        
        // Each array argument holds [x, z] of one segment end; aIntersect needs at least two slots
        // and is written only when the segments intersect.
        public static bool CheckIfIntersect(double[] aL1P1, double[] aL1P2, double[] aL2P1, double[] aL2P2, ref double[] aIntersect)
          {

            Point2D beginPoint1 = new Point2D(aL1P1[0], aL1P1[1]);
            Point2D endPoint1 = new Point2D(aL1P2[0], aL1P2[1]);
            Point2D beginPoint2 = new Point2D(aL2P1[0], aL2P1[1]);
            Point2D endPoint2 = new Point2D(aL2P2[0], aL2P2[1]);
            // Placeholder that CheckIfIntersectStricktly overwrites when the routine returns a
            // point.
            Point2D localIntersect = new Point2D();

            bool lReturn = CheckIfIntersectStricktly(beginPoint1, endPoint1, beginPoint2, endPoint2, ref localIntersect);
            if (lReturn)
            {
                aIntersect[0] = localIntersect.X;
                aIntersect[1] = localIntersect.Z;
            }

            return lReturn;
           }
        
        #region geometry methodes

        // Returns the highest Z found by IntersectLayers at x. For outer loops crossing x at -5
        // and 2 it returns 2; with no crossing it returns double.MinValue.
        public double GetSurfaceHeight(double x)
        {
            double maxh = double.MinValue;
            // The vertical segment runs from z -9999 up to 99999 inside IntersectLayers.
            double[] zz = this.IntersectLayers(x, -9999);
            for (int ii = 0; ii < zz.Length; ii++)
            {

                if (zz[ii] > maxh)
                {
                    maxh = zz[ii];
                }
            }
            return maxh;
        }

       
        
        // Collects the distinct Z values where the vertical segment from (aXCoord, aZCoord) to
        // (aXCoord, 99999) strictly crosses a curve of any surface's outer loop, keeping only
        // those above aZCoord. Inner loops are not examined.
        private double[] IntersectLayers(double aXCoord, double aZCoord)
        {
            if (Surfaces == null)
            {
                throw new Exception("Empty Surfaces in IntersectLayers");
            }

            Point2D beginPoint1 = new Point2D() { X = aXCoord, Z = aZCoord };
            Point2D endPoint1 = new Point2D() { X = aXCoord, Z = 99999 };

            // One instance is shared by all curve tests and refreshed by each call that yields a
            // point.
            Point2D localIntersect = new Point2D();

            List<double> result = new List<double>();

            for (int i = 0; i < Surfaces.Count; i++)
            {
                List<GeometryCurve> curveList = Surfaces[i].OuterLoop.CurveList;

                for (int j = 0; j < curveList.Count; j++)
                {
                    Point2D beginPoint2 = curveList[j].GetHeadPoint(CurveDirection.Forward);
                    Point2D endPoint2 = curveList[j].GetEndPoint(CurveDirection.Forward);

                    // Cheap X-range filter: curves whose X span does not include aXCoord are
                    // skipped before the intersection test; the span is inclusive at both ends.
                    if (Math.Max(beginPoint2.X, endPoint2.X) >= aXCoord && Math.Min(beginPoint2.X, endPoint2.X) <= aXCoord)
                    {
                        bool lReturn = CheckIfIntersectStricktly(beginPoint2, endPoint2, beginPoint1, endPoint1, ref localIntersect);
                        if (lReturn && (localIntersect.Z > aZCoord))
                        {
                            // Exact comparison keeps a height that several curves or surfaces
                            // produce identically from being listed twice.
                            if (!result.Contains(localIntersect.Z))
                            {
                                result.Add(localIntersect.Z);
                            }
                        }
                    }
                }

            }

            return (result.ToArray());
        }
        #endregion

        #region Surface Line

        // Runs four steps in order: gather the curves owned by one loop, copy them, pick and chain
        // the top curves, then write their points into surfaceLine.
        private void UpdateSurfaceLine()
        {
            if (updatingSurfaceLine) return;
            updatingSurfaceLine = true;
            var boundaryCurves = GetBoundaryCurves();

            if (boundaryCurves.Count == 0)
            {
                surfaceLine.CalcPoints.Clear();
            }

            // GetTopCurves removes items from the list it gets, so it works on this copy.
            var bCurves = GetCurvesCopy(boundaryCurves);

            var curves = GetTopCurves(bCurves);

            CreateSurfaceLinePointString(curves);
            updatingSurfaceLine = false;
        }

        // The extremes come from the point string built from the same curves, so the outer
        // outline's own vertical and bottom edges are removed.
        private static void RemoveBoundaryCurves(IList<GeometryCurve> curves, GeometryPointString geometry)
        {
            var minX = geometry.GetMinX();
            var maxX = geometry.GetMaxX();
            var minZ = geometry.GetMinZ();

            foreach (var curve in curves.ToArray())
            {
                if (IsBoundaryCurve(curve, minX, maxX, minZ))
                {
                    curves.Remove(curve);
                }
            }
        }

        // Both end points of every curve are added, duplicates included; the result is used only
        // for its minimum and maximum coordinates.
        private static GeometryPointString GetAllPointsFromCurveList(List<GeometryCurve> curveList)
        {
            var temp = new GeometryPointString();
            foreach (var curve in curveList)
            {
                temp.CalcPoints.Add(curve.EndPoint);
                temp.CalcPoints.Add(curve.HeadPoint);
            }
            return temp;
        }

        // Returns the first curve in list order that is not curve itself, not already chained, and
        // shares an end point with it. It returns null once curve touches Right, which ends the
        // walk there.
        private GeometryCurve GetNextTopCurve(GeometryCurve curve, List<GeometryCurve> boundaryCurves, List<GeometryCurve> excludedCurves)
        {
            if ((Math.Abs(curve.HeadPoint.X - Right) < 0.001) || (Math.Abs(curve.EndPoint.X - Right) < 0.001))
            {
                return null;
            }

            foreach (var boundaryCurve in boundaryCurves)
            {
                if (boundaryCurve != curve && !excludedCurves.Contains(boundaryCurve) && AreConnected(curve, boundaryCurve))
                {
                    return boundaryCurve;
                }
            }

            return null;
        }

        private List<GeometryCurve> GetCurvesCopy(List<GeometryCurve> bCurves)
        {
            return new List<GeometryCurve>(bCurves);
        }

        // Writes head then end of each curve in order, skipping points already present, so shared
        // vertices appear once.
        private void CreateSurfaceLinePointString(IList<GeometryCurve> curves)
        {
            surfaceLine.CalcPoints.Clear();

            if (curves.Count == 0)
            {
                return;
            }

            var reversedCurve = false;

            // Orients only the first curve: if its head is not on Left it is reversed, so a first
            // curve from x=10 to x=0 with Left 0 starts the line at x=0.
            if (!(Math.Abs(curves[0].HeadPoint.X - Left) < 0.001))
            {
                curves[0].Reverse();
                reversedCurve = true;
            }

            // Later curves need no orientation. With the line at A, P, a next curve stored Q→P
            // adds Q and skips P, and one stored P→Q skips P and adds Q; both give A, P, Q.
            foreach (var curve in curves)
            {
                if (!surfaceLine.CalcPoints.Contains(curve.HeadPoint))
                {
                    surfaceLine.CalcPoints.Add(curve.HeadPoint);
                }

                if (!surfaceLine.CalcPoints.Contains(curve.EndPoint))
                {
                    surfaceLine.CalcPoints.Add(curve.EndPoint);
                }
            }

            if (reversedCurve)
            {
                // Restores the first curve's direction, since the curve objects are shared with
                // the loops and surfaces.
                curves[0].Reverse();
            }
        }

        // When points lie on both Left and Right, the box edges from Left, Right and Bottom are
        // removed; otherwise the extremes come from the curves themselves. The start is the curve
        // touching the leftmost X with the highest HeadPoint Z.
        private List<GeometryCurve> GetTopCurves(List<GeometryCurve> curves)
        {
            GeometryCurve curve;

            if (GetLeftPoints().Count > 0 && GetRightPoints().Count > 0)
            {
                foreach (var c in curves.ToArray())
                {
                    if (IsBoundaryCurve(c, Left, Right, Bottom))
                    {
                        curves.Remove(c);
                    }
                }

                // Ties on the left edge are broken by HeadPoint Z only, so the upper of two
                // stacked edge curves is chosen when its head is the higher point.
                curve = curves.Where(g => (Math.Abs(g.HeadPoint.X - Left) < 0.001) || (Math.Abs(g.EndPoint.X - Left) < 0.001))
                                .OrderByDescending(c => c.HeadPoint.Z)
                                .FirstOrDefault();
            }
            else
            {
                var temp = GetAllPointsFromCurveList(curves);

                RemoveBoundaryCurves(curves, temp);

                var minX = temp.GetMinX();

                curve = curves.Where(g => (Math.Abs(g.HeadPoint.X - minX) < 0.001) || (Math.Abs(g.EndPoint.X - minX) < 0.001))
                                .OrderByDescending(c => c.HeadPoint.Z)
                                .FirstOrDefault();
            }

            var topCurves = new List<GeometryCurve>();
            // topCurves doubles as the exclusion list, so no curve is added twice. The walk stops
            // when no untaken curve connects or when Right is reached.
            while (curve != null)
            {
                topCurves.Add(curve);
                curve = GetNextTopCurve(curve, curves, topCurves);
            }
            return topCurves;
        }

        // True when the curve is vertical at minX or maxX, or horizontal at minZ, each within
        // 0.001.
        private static bool IsBoundaryCurve(GeometryCurve curve, double minX, double maxX, double minZ)
        {
            if ((Math.Abs(curve.HeadPoint.X - minX) < 0.001) &&
                (Math.Abs(curve.EndPoint.X - minX) < 0.001))
            {
                return true;
            }

            if ((Math.Abs(curve.HeadPoint.X - maxX) < 0.001) &&
                (Math.Abs(curve.EndPoint.X - maxX) < 0.001))
            {
                return true;
            }

            if ((Math.Abs(curve.HeadPoint.Z - minZ) < 0.001) &&
                (Math.Abs(curve.EndPoint.Z - minZ) < 0.001))
            {
                return true;
            }

            return false;
        }

        // Any shared end point counts, in either orientation, using the == comparison of the
        // points.
        private bool AreConnected(GeometryCurve curve1, GeometryCurve curve2)
        {
            return (curve1.HeadPoint == curve2.HeadPoint) ||
                   (curve1.HeadPoint == curve2.EndPoint) ||
                   (curve1.EndPoint == curve2.HeadPoint) ||
                   (curve1.EndPoint == curve2.EndPoint);
        }

        // Toggles membership as loops are scanned, so a curve used by two loops cancels out. If
        // surfaces A and B share curve c, A adds c and B removes it, leaving the outer outline and
        // curves owned by one loop.
        private List<GeometryCurve> GetBoundaryCurves()
        {
            var boundaryCurvesResult = new List<GeometryCurve>();
            var loops = new List<GeometryLoop>();
            foreach (var surface in Surfaces)
            {
                loops.Add(surface.OuterLoop);
                // Inner loops are scanned as well, so curves of holes owned by a single loop stay
                // in the result.
                loops.AddRange(surface.InnerLoops);
            }

            foreach (var loop in loops)
            {
                foreach (var curve in loop.CurveList)
                {
                    if (boundaryCurvesResult.Contains(curve))
                    {
                        boundaryCurvesResult.Remove(curve);
                    }
                    else
                    {
                        boundaryCurvesResult.Add(curve);
                    }
                }
            }
            return boundaryCurvesResult;
        }

        #endregion
    }

    /// <summary>
    /// This is a sub-class for surfaces: it is a closed polygon.
    /// </summary>
    public class GeometryLoop : GeometryPointString
    {
        #region Properties

        /// <summary>
        /// Order matters: PopulateLoopPointList chains these curves in list order.
        /// </summary>
        public List<GeometryCurve> CurveList { get; } = new List<GeometryCurve>();

        /// <summary>
        /// The list of points that describe this segment.
        /// For 2D: these points are the following:
        /// ? Start point
        /// ? End point
        /// </summary>
        
        [XmlIgnore]
        public override List<Point2D> CalcPoints
        {
            get
            {
                // An empty point list triggers a rebuild; once filled, the points are kept even if
                // CurveList changes later.
                if (calcPoints.Count == 0)
                {
                    PopulateLoopPointList();
                    SyncPoints(); // Syncronizes the correct points to CurveList and to CalcPoints
                }
                return calcPoints;
            }
        }

        #endregion

        #region methodes

        /// <summary>
        /// Needs at least three curves whose first and last share an end point; connections between
        /// the middle curves are not checked here.
        /// </summary>
        public bool IsLoop()
        {

            if (CurveList.Count <= 2)
            {
                return false;
            }

            GeometryCurve curve0 = CurveList[0];
            // The last curve, compared with the first to see whether the chain closes.
            GeometryCurve curve7 = CurveList[CurveList.Count - 1];

            if ((curve0.HeadPoint == curve7.HeadPoint) || (curve0.HeadPoint == curve7.EndPoint) || (curve0.EndPoint == curve7.HeadPoint) || (curve0.EndPoint == curve7.EndPoint))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Points on the outline also count as inside; only PointInPolygon.OutsidePolygon gives
        /// false.
        /// </summary>
        public bool IsPointInLoopArea(Point2D aPoint)
        {
            var result = Routines2D.CheckIfPointIsInPolygon(this, aPoint.X, aPoint.Z);
            return result != PointInPolygon.OutsidePolygon;
        }

        public List<Point2D> GetLocalPoint2DList()
        {
            // Each point is copied into a new Point2D, so edits to the returned list do not touch
            // the loop's own points.
            return CalcPoints.Select(loopPoint => new Point2D(loopPoint.X, loopPoint.Z)).ToList();
        }

        /// <summary>
        /// Creates a list of points based on the curves. 
        /// N.B. Assumes the curves are sorted! (calling IsLoop should have placed them in the correct order!)
        /// </summary>
        private void PopulateLoopPointList()
        {
            // Guards against appending a second copy of the points onto an existing list.
            if (calcPoints.Count > 0)
            {
                return;
            }

            // For each curve after the first, the end not equal to the last point is added. Curves
            // (a,b),(c,b),(c,a) give a,b, then c, then a, and the closing a is dropped, leaving
            // a,b,c.
            for (int i = 0; i < CurveList.Count; i++)
            {
                if (i == 0)
                {
                    calcPoints.Add(CurveList[i].HeadPoint);
                    calcPoints.Add(CurveList[i].EndPoint);
                }
                // if curve.headpoint equal last point in list than curve.EndPoint is added
                // if curve.endpoint equal last point in list than curve.HeadPoint is added
                else if (CurveList[i].HeadPoint == calcPoints[calcPoints.Count - 1])
                {
                    calcPoints.Add(CurveList[i].EndPoint);
                }
                else if (CurveList[i].EndPoint == calcPoints[calcPoints.Count - 1])
                {
                    calcPoints.Add(CurveList[i].HeadPoint);
                }
                else
                {
                    // case where the first curve was taken in the wrong direction
                    if (calcPoints.Count == 2)
                    {
                        // When the second curve meets the first curve's head instead of its end,
                        // swapping the two points lets the chain continue; a curve touching
                        // neither end is skipped.
                        calcPoints.Reverse();
                    }

                    if (CurveList[i].HeadPoint == calcPoints[calcPoints.Count - 1])
                    {
                        calcPoints.Add(CurveList[i].EndPoint);
                    }
                    else if (CurveList[i].EndPoint == calcPoints[calcPoints.Count - 1])
                    {
                        calcPoints.Add(CurveList[i].HeadPoint);
                    }
                }
            }

            // Removes last point because it creates an open shape
            if (calcPoints.Count > 0 && (calcPoints[0] == calcPoints[calcPoints.Count - 1]))
            {
                // Removing the repeated start point leaves each corner listed once.
                calcPoints.RemoveAt(calcPoints.Count - 1);
            }
        }

        #endregion
    }

    /// <summary>
    /// Base for geometry items: a settable Name that ToString returns, and bounds that default to
    /// null.
    /// </summary>
    [Serializable]
    public abstract class GeometryObject : IGeometryObject, IName
    {
        string name = "";

        #region public methodes/functions

        public virtual string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Null means the object has no bounds of its own; GeometryData and GeometryPoint override
        /// this.
        /// </summary>
        public virtual GeometryBounds GetGeometryBounds()
        {
            return null;
        }

        public override string ToString()
        {
            return Name;
        }
        #endregion
    }

    /// <summary>
    /// This class is part of the geometry definition for a model. It describes a single vertex.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GeometryPoint : GeometryObject, ICloneable, IComparable
    {
        #region Public constants, readonly fields, properties
        /// <summary>
        /// Default tolerance used by LocationEquals when none is given.
        /// </summary>
        public const double Precision = 1e-3;
        [Unit(UnitType.Distance1D)]
        public virtual double X { get; set; }
        [Unit(UnitType.Distance2D)]
        public virtual double Z { get; set; }


        /// <summary>
        /// Holds the point's owner; the Owner property is excluded from XML serialization.
        /// </summary>
        private object owner;

        [XmlIgnore]
        public object Owner
        {
            get { return owner; }
            set { owner = value; }
        }
        #endregion

        #region Constructors
        public GeometryPoint() : this(0, 0) { }

        /// <summary>
        /// Copies only X and Z; Name and Owner are not carried over.
        /// </summary>
        public GeometryPoint(GeometryPoint aPoint) : this(aPoint.X, aPoint.Z) { }

        public GeometryPoint(double aX, double aZ)
        {
            X = aX;
            Z = aZ;
        }
        #endregion

        #region Methods
        public bool LocationEquals(GeometryPoint other)
        {
            return LocationEquals(other, Precision);
        }

        /// <summary>
        /// Null gives false and the same instance gives true; otherwise X and Z must each match
        /// within precision through AlmostEquals.
        /// </summary>
        public bool LocationEquals(GeometryPoint other, double precision)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            return X.AlmostEquals(other.X, precision) && Z.AlmostEquals(other.Z, precision);
        }

        /// <summary>
        /// Euclidean distance in the X–Z plane.
        /// </summary>
        public double GetDistance(GeometryPoint other)
        {
            double dx = X - other.X;
            double dz = Z - other.Z;

            return Math.Sqrt(dx*dx + dz*dz);
        }

        public override GeometryBounds GetGeometryBounds()
        {
            return new GeometryBounds(X, X, Z, Z);
        }

        public override string ToString()
        {
            // Three decimals using the current culture, for example (1.500;-2.000) where the
            // decimal separator is a point.
            return "(" + X.ToString("F3") + ";" + Z.ToString("F3") + ")";
        }

        #endregion

        #region ICloneable Members

        //ICloneable Members
        public virtual object Clone()
        {
            // Built with the copy constructor, so the clone shares no Owner or Name with the
            // original.
            return new GeometryPoint(this);
        }
        #endregion

        #region IComparable Members

        //IComparable
        public int CompareTo(object obj)
        {
            var point = obj as GeometryPoint;

            // Orders points by X only, so equal X gives 0 whatever Z is; other objects compare by
            // their ToString text, and a null obj throws NullReferenceException.
            return point != null ? X.CompareTo(point.X) : ToString().CompareTo(obj.ToString());
        }

        #endregion

    }

}
