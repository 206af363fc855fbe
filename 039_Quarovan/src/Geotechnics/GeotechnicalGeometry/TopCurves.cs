using System.Collections.Generic;
using System.Linq;
using Quarovan.Geometry;
using Quarovan.Mathematics;
using Quarovan.Standard.Attributes;

namespace Quarovan.Geotechnics.GeotechnicalGeometry
{

    [XmlOldName("Quarovan.Geotechnics.TopCurves")]
    public class TopCurves
    {
        /// <summary>
        /// Sentinel Y values used as the far ends of vertical probe lines. Geometry coordinates
        /// must stay well inside this range, or the probes will not reach the curves.
        /// </summary>
        private const double cMaxvalue = 999999999.0;
        private const double cMinvalue = -999999999.0;
        private readonly GeometryData geometryBuilder;

        public TopCurves(GeometryData aGeometryBuilder)
        {
            geometryBuilder = aGeometryBuilder;
            CurvesList = new List<GeometryCurve>();
        }

        /// <summary>
        /// Determines the top curves. This method is used to find all the top curves
        /// which a person can see from the top, if the left and right boundaries are exceeded
        /// than the method will cut the curve at the specified points. These points will denote
        /// then the exceeded boundaries.
        /// </summary>
        /// <param name="aX1"> Left X value</param>
        /// <param name="aX2">Right X value</param>
        public List<UnCoveredPart> DetermineTopCurves(double aX1, double aX2)
        {
            //FirstStep
            //Selecting all the curves
            CurvesList.Clear();
            // The list is rebuilt on every call, so repeated calls do not accumulate curves.
            CurvesList.AddRange(geometryBuilder.Curves);
            //SecondStep
            //Filtering curves
            FilterCurvesList(); 
            
            //ThirdStep
            //Creating list of uncovered curves
            var curveListToUncover = CreateUncoveredCurveList();
            //ForthStep
            //Traverse through the uncovered curves and make them busy again
            DetermineUncoveredDistance(curveListToUncover);
            //Sixth step
            //Create overall sorted uncovered curves

            return SortUncoveredCurveList(aX1,aX2,curveListToUncover);
        }

        /// <summary>
        /// Working copy of the builder's curves. Filtering removes items from this list only, never
        /// from the builder.
        /// </summary>
        private List<GeometryCurve> CurvesList { get; set; }

        private void FilterCurvesList()
        {
            //Remove the curves of the inner loops of the surfaces
            //and also the loose, inner and vertical curves
            foreach (var innerCurve in GetCurvesToFilterFromCurvesList())
            {
                CurvesList.Remove(innerCurve);
            }
        }

        private IEnumerable<GeometryCurve> GetCurvesToFilterFromCurvesList()
        {
            var underCoveredCurves = new List<GeometryCurve>();
            foreach (var surface in geometryBuilder.Surfaces)
            {
                foreach (var loop in surface.InnerLoops)
                {
                    foreach (var curve in loop.CurveList)
                    {
                        if (!(underCoveredCurves.Contains(curve)))
                        {
                            underCoveredCurves.Add(curve);
                        }
                    }
                }
            }

            // A curve can be added twice, once from an inner loop and once by these tests.
            // Removing it a second time finds nothing and has no effect.
            underCoveredCurves.AddRange(CurvesList.Where(curve => (IsLooseCurve(curve)) ||(IsInnerCurve(curve)) || (IsVerticalCurve(curve))));
            return underCoveredCurves;
        }

        private static bool IsVerticalCurve(GeometryCurve curve)
        {
            // A vertical curve has no horizontal extent, so it cannot hide anything seen from
            // above. The left/right ordering below also treats equal X values as undefined.
            return ComputeDoubles.IsNearEqual(curve.HeadPoint.X,curve.EndPoint.X);
        }

        private static bool IsInnerCurve(GeometryCurve curve)
        {
            // A curve with a surface on both sides separates two surfaces, so it cannot be seen
            // from above.
            return (curve.SurfaceAtLeft!=null) && (curve.SurfaceAtRight!=null);
        }

        private static bool IsLooseCurve(GeometryCurve curve)
        {
            // This also matches a curve with no surface on either side, since both sides are then
            // null.
            return curve.SurfaceAtLeft==curve.SurfaceAtRight;
        }

        private List<UnCoveredCurve> CreateUncoveredCurveList()
        {
            return CurvesList.Select(geometryCurve => new UnCoveredCurve(geometryCurve, geometryBuilder)).ToList();
        }

        //FourthStep
        //Select uncovered curves which are from left x-valule till right x-value
        private void DetermineUncoveredDistance(List<UnCoveredCurve> coveredCurveList)
        {
            foreach(var curve1 in coveredCurveList)
            { 
                Point2D curve1LeftPoint, curve1RightPoint;
                FindCurveLeftAndRightPoints(curve1, out curve1LeftPoint, out curve1RightPoint);
                Point2D curve1TopPoint, curve1BottomPoint;
                FindCurveTopAndBottomPoints(curve1LeftPoint, curve1RightPoint,out curve1TopPoint, out curve1BottomPoint);
                //Select curve 2
                foreach (var curve2 in coveredCurveList.Where( c2 => !ReferenceEquals (curve1,c2)))
                {
                    Point2D curve2LeftPoint, curve2RightPoint;
                    FindCurveLeftAndRightPoints(curve2, out curve2LeftPoint, out curve2RightPoint);
                    Point2D curve2TopPoint, curve2BottomPoint;
                    FindCurveTopAndBottomPoints(curve2LeftPoint, curve2RightPoint, out curve2TopPoint, out curve2BottomPoint);
                    // Each of these points lies far below a curve endpoint. Together with that
                    // endpoint it forms a downward vertical segment. Where another curve strictly
                    // crosses that segment, the curve lies below the endpoint at that X.
                    Point2D curve1VerticalPointAtCurve2Right = new Point2D(curve1RightPoint.X, cMinvalue);
                    Point2D curve1VerticalPointAtCurve1Left = new Point2D(curve1LeftPoint.X, cMinvalue);
                    Point2D curve2VerticalPointAtCurve1Right = new Point2D(curve2RightPoint.X, cMinvalue);
                    Point2D curve2VerticalPointAtCurve1Left = new Point2D(curve2LeftPoint.X, cMinvalue);
                    //New concept: just check if they cross each other
                    //There are five situations.
                    if (ComputeDoubles.IsGreaterThanOrEqualTo(curve1LeftPoint.X,curve2RightPoint.X))
                    { //Curve 1 is after curve2 X
                        continue;
                    }
                    if (ComputeDoubles.IsLessThanOrEqualTo(curve1RightPoint.X,curve2LeftPoint.X))
                    {//curve 1 is before curve2
                        continue;
                    }
                    if (ComputeDoubles.IsGreaterThanOrEqualTo(curve1BottomPoint.Y,curve2TopPoint.Y))//There is no intersection possible
                    {
                        continue;
                    }
                    Point2D intersectPoint=new Point2D();
                    // The two curves share their left endpoint. Which one lies on top then depends
                    // on what lies below the other's right end.
                    if (ComputeDoubles.IsNearEqual(curve1LeftPoint.X,curve2LeftPoint.X) && ComputeDoubles.IsNearEqual(curve1LeftPoint.Y,curve2LeftPoint.Y))
                    {
                       if ((ComputeDoubles.IsGreaterThanOrEqualTo(curve1RightPoint.X,curve2RightPoint.X)) && 
                           (Routines2D.DetermineIf2DLinesIntersectStrickly(curve2RightPoint,curve2VerticalPointAtCurve1Right,curve1LeftPoint,curve1RightPoint,ref intersectPoint)==LineIntersection.NoIntersection))
                       {//not crossing
                           continue;
                       }
                       if ((Routines2D.DetermineIf2DLinesIntersectStrickly(curve2RightPoint, curve2LeftPoint, curve1RightPoint, curve1VerticalPointAtCurve2Right, ref intersectPoint) == LineIntersection.BetweenLineSegment))
                       {//Curve1 fully included in curve2
                           continue;
                       }
                    }
                    else if (ComputeDoubles.IsNearEqual(curve1RightPoint.X,curve2RightPoint.X) && ComputeDoubles.IsNearEqual(curve1RightPoint.Y,curve2RightPoint.Y))
                    {
                        if ((ComputeDoubles.IsLessThanOrEqualTo(curve1LeftPoint.X,curve2LeftPoint.X)) && 
                            (Routines2D.DetermineIf2DLinesIntersectStrickly(curve2LeftPoint, curve2VerticalPointAtCurve1Left,curve1LeftPoint, curve1RightPoint,ref intersectPoint)==LineIntersection.NoIntersection))
                        { //curve 2 left point is above curve 1 left point and both don't intersect
                            continue;
                        }
                        if ((Routines2D.DetermineIf2DLinesIntersectStrickly(curve2RightPoint, curve2LeftPoint, curve1LeftPoint,curve1VerticalPointAtCurve1Left, ref intersectPoint) !=LineIntersection.NoIntersection))
                        { //Curve two fully included in curve1
                            continue;
                        }
                    }
                    else if ((ComputeDoubles.IsLessThanOrEqualTo(curve1LeftPoint.X,curve2LeftPoint.X)) && 
                        (ComputeDoubles.IsGreaterThanOrEqualTo(curve1RightPoint.X,curve2RightPoint.X)) &&
                        (Routines2D.DetermineIf2DLinesIntersectStrickly(curve2RightPoint, curve2VerticalPointAtCurve1Right, curve1LeftPoint, curve1RightPoint, ref intersectPoint) == LineIntersection.NoIntersection))
                    { //1. Curve 2 falls inside curve 1 partially and they do not cross .. hence curve 1 completely covers curve 2
                        continue;
                    }else if ((ComputeDoubles.IsGreaterThanOrEqualTo(curve1LeftPoint.X,curve2LeftPoint.X)) && 
                        (ComputeDoubles.IsLessThanOrEqualTo(curve1RightPoint.X,curve2RightPoint.X)) &&
                        (Routines2D.DetermineIf2DLinesIntersectStrickly(curve1RightPoint, curve1VerticalPointAtCurve2Right, curve2LeftPoint, curve2RightPoint, ref intersectPoint) == LineIntersection.BetweenLineSegment))
                    { //2. Curve 1 falls inside curve 2 partially and they cross.. hence curve 2 covers curve 1 completely
                        continue;
                    }else if ((ComputeDoubles.IsGreaterThanOrEqualTo(curve1LeftPoint.X,curve2LeftPoint.X)) &&  
                        (ComputeDoubles.IsGreaterThanOrEqualTo(curve1RightPoint.X,curve2RightPoint.X)) &&
                        (Routines2D.DetermineIf2DLinesIntersectStrickly(curve1LeftPoint, curve1VerticalPointAtCurve1Left, curve2LeftPoint, curve2RightPoint, ref intersectPoint) == LineIntersection.BetweenLineSegment))
                    { //2a. Curve 1 falls inside curve 2 partially and they cross curve 1 right point at the curve 2's.. hence curve 2 covers curve 1 completely
                        continue;
                    }else if ((ComputeDoubles.IsLessThanOrEqualTo(curve1LeftPoint.X, curve2LeftPoint.X)) &&
                        (ComputeDoubles.IsLessThanOrEqualTo(curve1RightPoint.X, curve2RightPoint.X)) &&
                        (Routines2D.DetermineIf2DLinesIntersectStrickly(curve1RightPoint, curve1VerticalPointAtCurve2Right, curve2LeftPoint, curve2RightPoint, ref intersectPoint) == LineIntersection.BetweenLineSegment))
                    { //2b. Curve 1 falls outside and inside  curve 2 partially and they cross each other at the left of curve 2 and right of curve 1
                        continue;
                    }else if ( (ComputeDoubles.IsGreaterThan(curve1BottomPoint.X,curve2LeftPoint.X)) &&
                        (ComputeDoubles.IsLessThanOrEqualTo(curve1TopPoint.X,curve2LeftPoint.X)) &&
                        (Routines2D.DetermineIf2DLinesIntersectStrickly(curve1RightPoint, curve1VerticalPointAtCurve2Right, curve2LeftPoint, curve2RightPoint, ref intersectPoint) == LineIntersection.BetweenLineSegment))
                    { //3. cover by top curve
                        continue;
                    } 
                       //Now uncovering from the uncovered part
                    for (int i=0;i<curve1.UnCoveredPartList.Count;i++)
                    {
                        var unCoveredPart = curve1.UnCoveredPartList[i];
                        // The part lies fully within curve2's X range, so all of it is hidden.
                        if ((ComputeDoubles.IsGreaterThanOrEqualTo(unCoveredPart.StartPoint.X, curve2LeftPoint.X)) &&
                            (ComputeDoubles.IsLessThanOrEqualTo(unCoveredPart.EndPoint.X, curve2RightPoint.X)))
                        { //4. takes out complete part
                            curve1.UnCoveredPartList.Remove(unCoveredPart);
                            i--;
                        }else if ((ComputeDoubles.IsGreaterThanOrEqualTo(unCoveredPart.StartPoint.X, curve2LeftPoint.X)) && 
                            (ComputeDoubles.IsGreaterThan(unCoveredPart.EndPoint.X, curve2RightPoint.X)))
                        { //take out partial
                            var curve2VerticalLine = new Point2D(curve2RightPoint.X, cMinvalue);
                            Point2D reducePoint = new Point2D();
                            // Note that curve1LeftPoint and curve1RightPoint are reassigned here
                            // and keep these values after the loop.
                            curve1LeftPoint = unCoveredPart.StartPoint;
                            curve1RightPoint = unCoveredPart.EndPoint;
                            if (Routines2D.DetermineIf2DLinesIntersectStrickly(curve2RightPoint, curve2VerticalLine, curve1LeftPoint, curve1RightPoint, ref reducePoint) == LineIntersection.BetweenLineSegment)
                            {
                                unCoveredPart.StartPoint = reducePoint;
                            }
                        }
                        else if ((ComputeDoubles.IsLessThan(unCoveredPart.StartPoint.X, curve2LeftPoint.X)) &&
                            (ComputeDoubles.IsLessThanOrEqualTo(unCoveredPart.EndPoint.X, curve2RightPoint.X)))
                        {
                            var curService = new Point2D(curve2LeftPoint.X, cMinvalue);
                            Point2D cutPoint = new Point2D();
                            curve1LeftPoint = unCoveredPart.StartPoint;
                            curve1RightPoint = unCoveredPart.EndPoint;
                            if (Routines2D.DetermineIf2DLinesIntersectStrickly(curve2LeftPoint, curService, curve1LeftPoint, curve1RightPoint, ref cutPoint) == LineIntersection.BetweenLineSegment)
                            {
                                unCoveredPart.EndPoint = cutPoint;
                            }
                        }
                        else if ((ComputeDoubles.IsLessThanOrEqualTo(unCoveredPart.StartPoint.X, curve2LeftPoint.X)) &&
                            (ComputeDoubles.IsGreaterThanOrEqualTo(unCoveredPart.EndPoint.X, curve2RightPoint.X)))
                        {
                            var curService = new Point2D(curve2LeftPoint.X, cMinvalue);
                            Point2D cutPoint = new Point2D();
                            curve1LeftPoint = unCoveredPart.StartPoint;
                            curve1RightPoint = unCoveredPart.EndPoint;
                            if (Routines2D.DetermineIf2DLinesIntersectStrickly(curve2LeftPoint, curService, curve1LeftPoint, curve1RightPoint, ref cutPoint) == LineIntersection.BetweenLineSegment)
                            {
                                unCoveredPart.EndPoint = cutPoint;
                            }
                            var curve2VerticalLine = new Point2D(curve2RightPoint.X, cMinvalue);
                            Point2D reducePoint = new Point2D();
                            // The probe still uses the part's original endpoints, which were
                            // captured before the end was cut.
                            if (Routines2D.DetermineIf2DLinesIntersectStrickly(curve2RightPoint, curve2VerticalLine, curve1LeftPoint, curve1RightPoint, ref reducePoint) != LineIntersection.BetweenLineSegment)
                            {
                                break;
                            }
                            geometryBuilder.GetLocalCoordinate(new Point3D(curve1.AssociatedCurve.EndPoint.X, curve1.AssociatedCurve.EndPoint.Y,curve1.AssociatedCurve.EndPoint.Z));
                            curve1.UnCoveredPartList.Insert(i + 1, new UnCoveredPart(reducePoint, curve1RightPoint));
                            break;
                        }
                    }
                }
            }
        }

        
        private static void FindCurveTopAndBottomPoints(Point2D curve1LeftPoint, Point2D curve1RightPoint,out Point2D curve1TopPoint,out Point2D curve1BottomPoint)
        {
            // When both Y values are equal, the left point is taken as the top.
            if (curve1LeftPoint.Y<curve1RightPoint.Y)
            {
                curve1TopPoint = curve1RightPoint;
                curve1BottomPoint = curve1LeftPoint;
            }
            else
            { 
                curve1TopPoint = curve1LeftPoint;
                curve1BottomPoint = curve1RightPoint;
            }
        }

        private void FindCurveLeftAndRightPoints(UnCoveredCurve curve1, out Point2D curve1LeftPoint, out Point2D curve1RightPoint)
        {
            // Left and right are decided in local coordinates, the same frame used for every
            // comparison below.
            var leftPoint = geometryBuilder.GetLocalCoordinate(curve1.AssociatedCurve.HeadPoint.GetPoint3D());
            var rightPoint = geometryBuilder.GetLocalCoordinate(curve1.AssociatedCurve.EndPoint.GetPoint3D());
            // When the X values are equal, the head point becomes the right point. Vertical curves
            // are filtered out earlier, so this case should not reach here.
            if(leftPoint.X<rightPoint.X)
            {
                curve1LeftPoint = leftPoint;
                curve1RightPoint = rightPoint;
            }
            else
            {
                curve1RightPoint = leftPoint;
                curve1LeftPoint = rightPoint;
            }
        }

        /// <summary>
        /// Sorting uncovered parts of the curve. The uncovered parts of all curves are
        /// clipped to the given range and collected in one list sorted by start point.
        /// </summary>
        private List<UnCoveredPart> SortUncoveredCurveList(double leftRangeValue,double rightRangeValue, List<UnCoveredCurve> unCoveredCurves)
        {
            // Result list, kept in ascending order of start X by AddSortUncoveredCurveList.
            List<UnCoveredPart> overAllUncoveredCurveList = new List<UnCoveredPart>();
            foreach (var curve in unCoveredCurves)
            {
                foreach (var curvePart in curve.UnCoveredPartList)
                {
                    // A part is considered when it ends right of the left limit and starts left of
                    // the right limit. Parts without width after clipping
                    // are dropped by the width check further down.
                    if (ComputeDoubles.IsLessThan(leftRangeValue,curvePart.EndPoint.X)&&
                        ComputeDoubles.IsGreaterThan(rightRangeValue,curvePart.StartPoint.X)) 
                    {
                        //Is this part in between the specified X value range
                        //If it is something between then take it in the list of uncovered list
                        //If it is not filter it out
                        if (ComputeDoubles.IsGreaterThan(leftRangeValue, curvePart.StartPoint.X)) 
                        {
                            // A vertical line at the left limit, spanning the full sentinel height
                            // so it meets any part at that X.
                            var leftVerticalLine = new Point2D(leftRangeValue, cMaxvalue);
                            var leftVerticalPoint1 = new Point2D(leftRangeValue, cMinvalue);
                            Point2D leftResultPoint = new Point2D();
                            LineIntersection leftLineIntersection = Routines2D.DetermineIf2DLinesIntersectWithExtrapolation(
                                                                        curvePart.StartPoint, curvePart.EndPoint,
                                                                        leftVerticalLine, leftVerticalPoint1, ref leftResultPoint);
                            //if the intersection was true then modify the curve part list for the left point
                            if (leftLineIntersection == LineIntersection.BetweenLineSegment)
                            {
                                     // The stored part is changed in place, so the curve's own
                                     // uncovered part is clipped as well, not only the copy added
                                     // to the result. Example: with a left limit of 0, a part from
                                     // (-5,2) to (5,4) becomes (0,3) to (5,4).
                                     curvePart.StartPoint.X = leftRangeValue;
                                     curvePart.StartPoint.Y = leftResultPoint.Y;   
                            }
                        } 
                        if(ComputeDoubles.IsLessThan(rightRangeValue,curvePart.EndPoint.X))
                        {
                            var rightVerticalLine = new Point2D(rightRangeValue, cMaxvalue);
                            var rightVerticalPoint = new Point2D(rightRangeValue, cMinvalue);
                            Point2D rightResultPoint = new Point2D();
                            LineIntersection rightLineIntersection = Routines2D.DetermineIf2DLinesIntersectWithExtrapolation(
                                                                    curvePart.StartPoint, curvePart.EndPoint,
                                                                    rightVerticalLine, rightVerticalPoint, 
                                                                        ref rightResultPoint);
                            //if the intersection was true then modify the curve part list for the right point
                            if (rightLineIntersection == LineIntersection.BetweenLineSegment)
                            {
                                // The same clipping is applied at the right limit. With a right
                                // limit of 10, a part from (5,4) to (15,6) ends at (10,5).
                                curvePart.EndPoint.X = rightRangeValue;
                                curvePart.EndPoint.Y = rightResultPoint.Y;
                            }
                        }
                        // Only parts with a positive width after clipping are kept. Parts of zero
                        // width, or reversed parts lying wholly beyond one limit, are dropped.
                        if(!ComputeDoubles.IsNearEqual(curvePart.StartPoint.X, curvePart.EndPoint.X) &&
                            ComputeDoubles.IsLessThan(curvePart.StartPoint.X,curvePart.EndPoint.X))
                          AddSortUncoveredCurveList(new UnCoveredPart(curvePart.StartPoint, curvePart.EndPoint),
                                                      overAllUncoveredCurveList);
                    }
                }
            }
            return overAllUncoveredCurveList;
        }

        /// <summary>
        /// Inserts the part before the first entry with a larger start X, keeping the list ordered
        /// from left to right.
        /// </summary>
        private void AddSortUncoveredCurveList(UnCoveredPart aSortedUnCoveredPart,IList<UnCoveredPart> list)
        {
            bool addPointAtCorrectPosition = false;
            //If the list is empty then simply add the curve
            if (list.Count == 0)
            {
                // An empty list needs no search.
                list.Add(aSortedUnCoveredPart);
                return;
            }
            //If the list is not empty, then firstly try get the correct position and then add it.
            for (int i = 0; i < list.Count;i++)
            {
                // A part whose start X nearly equals that of an existing entry is not added at
                // all. Only the first part starting at a given X is kept.
                if (ComputeDoubles.IsNearEqual(aSortedUnCoveredPart.StartPoint.X,list[i].StartPoint.X))
                {
                    addPointAtCorrectPosition = true;
                    break;
                }
                if(ComputeDoubles.IsLessThan(aSortedUnCoveredPart.StartPoint.X, list[i].StartPoint.X)) 
                {   //the curve should be placed before the unCoveredCurve
                    list.Insert(i, aSortedUnCoveredPart);
                    addPointAtCorrectPosition = true;
                    break;
                }
            }
            // A part starting right of every existing entry goes at the end.
            if (!addPointAtCorrectPosition)
                list.Add(aSortedUnCoveredPart);
        }
    }
}
