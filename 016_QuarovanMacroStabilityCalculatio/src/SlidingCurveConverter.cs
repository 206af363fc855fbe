/*
 * Converts between a stability model's search settings and the parameter space a search algorithm
 * explores. GetSearchArea builds a SearchArea of one-dimensional ranges for the model option.
 * Circles get a grid x and z, plus a tangent level unless the circle has a fixed point. The
 * dual-circle option gets two grids plus a tangent. Spencer gets one 0 to 1 ratio per calculation
 * point. GetSlidingCurve turns a parameter vector from that space back into a curve, reading
 * parameters in the order the dimensions were added, so both sides must keep the same order. For
 * Spencer, each ratio places a point between an outer and an inner plane's calculation point. When
 * input modification is allowed, the caller's parameter array is rewritten so the points' x values
 * ascend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.MacroStability.Data;
using Quarovan.SearchAlgorithms;

namespace Quarovan.MacroStability.Calculation
{
    public class SlidingCurveConverter
    {
        /// <summary>
        /// Bounds come from the last stage's geometry: the surface line's lowest and highest z,
        /// plus left, right and bottom. These bounds only take effect under RandomWalk. Other
        /// algorithms keep the grid and tangent-line limits from the input.
        /// </summary>
        public SearchArea GetSearchArea(StabilityModel stabilityModel, SearchAlgorithm searchAlgorithm)
        {
            var maxGridMoves = stabilityModel.MaxGridMoves;
            var minZ = stabilityModel.LastStage.GeometryData.SurfaceLine.GetMinZ();
            var maxZ = stabilityModel.LastStage.GeometryData.SurfaceLine.GetMaxZ();
            var left = stabilityModel.LastStage.GeometryData.Left;
            var right = stabilityModel.LastStage.GeometryData.Right;
            var bottom = stabilityModel.LastStage.GeometryData.Bottom;

            switch (stabilityModel.ModelOption)
            {
                case ModelOptions.Bishop:
                case ModelOptions.Fellenius:
                    // Bishop and Fellenius share one single-circle search space, and they share
                    // one branch in GetSlidingCurve as well.
                    return GetCircularSearchArea(maxGridMoves, minZ, maxZ, left, right, bottom, stabilityModel.SlipCircle, searchAlgorithm);
                case ModelOptions.UpliftVan:
                    return GetDualCircularSearchArea(maxGridMoves, minZ, maxZ, left, right, bottom, stabilityModel.SlipPlaneUpliftVan, searchAlgorithm);
                case ModelOptions.Spencer:
                    return GetFreePlaneSearchArea(maxGridMoves, 
                        stabilityModel.TraversalGridPoints ,
                        stabilityModel.TraversalRefinements,
                        stabilityModel.SpencerSlipPlanes,
                        searchAlgorithm);
                default:
                    throw new NotSupportedException(stabilityModel.ModelOption.ToString());
            }
        }

        /// <summary>
        /// Reverses GetSearchArea for the same model option. useFixedPoint must agree with the
        /// value used to build the search area, because it decides whether two or three circle
        /// parameters are expected.
        /// </summary>
        public SlidingCurve GetSlidingCurve(bool useFixedPoint, GeometryPoint fixedGeometryPoint, GeometryPointString surfaceLine,
            ModelOptions modelOption, SpencerSlipPlane innerSpencerSlipPlane, SpencerSlipPlane outerSpencerSlipPlane, double[] slidingCurveParameters, bool allowInputModification)
        {
            switch (modelOption)
            {
                case ModelOptions.Bishop:
                case ModelOptions.Fellenius:
                    return GetCircularSlidingCurve(useFixedPoint, fixedGeometryPoint, slidingCurveParameters);
                case ModelOptions.UpliftVan:
                    return GetDualCircularSlidingCurve(slidingCurveParameters);
                case ModelOptions.Spencer:
                    return GetFreeSlidingPlane(innerSpencerSlipPlane, outerSpencerSlipPlane, surfaceLine, slidingCurveParameters, allowInputModification);
            }

            throw new NotSupportedException(modelOption.ToString());
        }

        private SearchArea GetCircularSearchArea(int maxGridMoves, double minZ, double maxZ, double left, double right, double bottom,
            SlipCircle slipCircle, SearchAlgorithm searchAlgorithm)
        {
            // Dimensions are added in the order centre x, centre z, then tangent level.
            // GetCircularSlidingCurve reads parameters 0, 1 and 2 in that same order.
            var searchArea = new SearchArea { MaxGridMoves = maxGridMoves };

            searchArea.Dimensions.Add(GetHorizontalSearchDimension(left, right, searchAlgorithm, slipCircle.SlipCircleGrid));
            searchArea.Dimensions.Add(GetVerticalSearchDimension(minZ, maxZ, left, right, searchAlgorithm, slipCircle.SlipCircleGrid));

            // With a fixed point the radius follows from the centre, so no tangent dimension is
            // searched.
            if (!slipCircle.UseFixedPoint)
            {
                searchArea.Dimensions.Add(GetTangentSearchDimension(maxZ, bottom, searchAlgorithm, slipCircle.SlipCircleTangentLine));
            }

            return searchArea;
        }

        private SearchArea GetDualCircularSearchArea(int maxGridMoves, double minZ, double maxZ, double left, double right, double bottom,
            SlipPlaneUpliftVan slipPlaneUpliftVan, SearchAlgorithm searchAlgorithm)
        {
            // Five dimensions in the order left x, left z, right x, right z, shared tangent level.
            // These match parameter indices 0 to 4 in GetDualCircularSlidingCurve.
            var searchArea = new SearchArea { MaxGridMoves = maxGridMoves };

            searchArea.Dimensions.Add(GetHorizontalSearchDimension(left, right, searchAlgorithm, slipPlaneUpliftVan.SlipPlaneLeftGrid));
            searchArea.Dimensions.Add(GetVerticalSearchDimension(minZ, maxZ, left, right, searchAlgorithm, slipPlaneUpliftVan.SlipPlaneLeftGrid));
            searchArea.Dimensions.Add(GetHorizontalSearchDimension(left, right, searchAlgorithm, slipPlaneUpliftVan.SlipPlaneRightGrid));
            searchArea.Dimensions.Add(GetVerticalSearchDimension(minZ, maxZ, left, right, searchAlgorithm, slipPlaneUpliftVan.SlipPlaneRightGrid));
            searchArea.Dimensions.Add(GetTangentSearchDimension(maxZ, bottom, searchAlgorithm, slipPlaneUpliftVan.SlipCircleTangentLine));

            return searchArea;
        }

        private static SearchDimension GetHorizontalSearchDimension(double left, double right, SearchAlgorithm searchAlgorithm, SlipCircleGrid grid)
        {
            // RandomWalk widens the range to the full geometry width, from left to right.
            var overrulingSearchArea = (searchAlgorithm == SearchAlgorithm.RandomWalk);

            // The start is the grid midpoint, or the left edge when the grid has one point or
            // fewer. For example, GridXLeft 10, GridXRight 20 and 5 points start at 15. The start
            // always comes from the grid, even when RandomWalk has widened the range.
            return new SearchDimension
                       {
                           Move = grid.MoveGrid,
                           MinValue = (overrulingSearchArea) ? left : grid.GridXLeft,
                           MaxValue = (overrulingSearchArea) ? right : grid.GridXRight,
                           StartValue = (grid.GridXNumber <= 1) ? grid.GridXLeft : (grid.GridXLeft + grid.GridXRight) / 2,
                           NumberOfValues = grid.GridXNumber,
                           NumberOfRefinements = grid.NumberOfRefinements
                       };
        }

        private static SearchDimension GetVerticalSearchDimension(double minZ, double maxZ, double left, double right,
            SearchAlgorithm searchAlgorithm, SlipCircleGrid grid)
        {
            // Under RandomWalk the range runs from the lowest surface point up to the highest
            // surface point plus the geometry width. For example, maxZ 5, left 0 and right 50 give
            // a maximum of 55. The start is chosen from the grid as in the horizontal case.
            var overrulingSearchArea = (searchAlgorithm == SearchAlgorithm.RandomWalk);

            return new SearchDimension
                       {
                           Move = grid.MoveGrid,
                           MinValue = (overrulingSearchArea) ? minZ : grid.GridZBottom,
                           MaxValue = (overrulingSearchArea) ? (maxZ + right - left) : grid.GridZTop,
                           StartValue = (grid.GridZNumber <= 1) ? grid.GridZBottom : (grid.GridZBottom + grid.GridZTop) / 2,
                           NumberOfValues = grid.GridZNumber,
                           NumberOfRefinements = grid.NumberOfRefinements
                       };
        }

        private static SearchDimension GetTangentSearchDimension(double maxZ, double bottom, SearchAlgorithm searchAlgorithm,
            SlipCircleTangentLine tangentLines)
        {
            // Under RandomWalk the tangent level may range from the geometry bottom up to the top
            // of the surface line.
            var overrulingSearchArea = (searchAlgorithm == SearchAlgorithm.RandomWalk);

            var searchDimension = new SearchDimension
            {
                Move = tangentLines.MoveTangentLines,
                SearchValuesType = tangentLines.SearchValuesType,
                MinValue = (overrulingSearchArea) ? bottom : tangentLines.TangentLineZBottom,
                MaxValue = (overrulingSearchArea) ? maxZ : tangentLines.TangentLineZTop,
                StartValue = (tangentLines.TangentLineNumber <= 1) ? tangentLines.TangentLineZBottom : (tangentLines.TangentLineZBottom + tangentLines.TangentLineZTop) / 2,
                NumberOfValues = tangentLines.TangentLineNumber,
                NumberOfRefinements = tangentLines.NumberOfRefinements
            };

            // For enumerated search values, the candidate levels are the boundary heights,
            // appended in the order they are listed.
            if (tangentLines.SearchValuesType == SearchValuesType.Enumerated)
            {
                searchDimension.EnumeratedValues.AddRange(tangentLines.BoundaryHeights.Select(p => p.Height));
            }
            return searchDimension;
        }

        private static SearchArea GetFreePlaneSearchArea(int maxGridMoves, int traversalGridPoints, int traversalRefinements, IList<SpencerSlipPlane> spencerSlipPlanes, 
            SearchAlgorithm searchAlgorithm)
        {
            var searchArea = new SearchArea { MaxGridMoves = maxGridMoves };

            var overrulingSearchArea = (searchAlgorithm == SearchAlgorithm.RandomWalk);
            // Ratio 0 puts every Spencer point at its outer calculation point. RandomWalk
            // therefore starts halfway between outer and inner, while other algorithms start at
            // the outer plane.
            var startValue = (overrulingSearchArea) ? 0.5 : 0;
            
            // Calculation points are derived only for planes that have defining points but no
            // calculation points yet, so existing calculation points are left as they are.
            foreach(var spencerSlipPlane in spencerSlipPlanes)
                if (spencerSlipPlane != null && spencerSlipPlane.Points.Count > 0 && spencerSlipPlane.CalcPoints.Count == 0)
                    spencerSlipPlane.SyncCalcPoints();

            // One dimension is created per calculation point of the first plane, so the list must
            // begin with a non-null plane. GetFreeSlidingPlane later indexes the inner and outer
            // planes in step with these dimensions.
            searchArea.Dimensions.AddRange(spencerSlipPlanes[0].CalcPoints.Select(p => new SearchDimension
            {
                MinValue = 0, MaxValue = 1, StartValue = startValue, NumberOfValues = traversalGridPoints, NumberOfRefinements = traversalRefinements
            })
);

            return searchArea;
        }

        private SlidingCurve GetFreeSlidingPlane(SpencerSlipPlane innerSpencerSlipPlane, SpencerSlipPlane outerSpencerSlipPlane, 
            GeometryPointString surfaceLine, double[] slidingCurveParameters, bool allowInputModification)
        {
           
            // The inner plane's calculation point count sets the number of points. The outer plane
            // and the parameter array need at least that many entries.
            var numberOfPoints = innerSpencerSlipPlane.CalcPoints.Count;
            var spencerPlane = new SlidingPlane();

            // This is the caller's array itself, not a copy, so ForceAscendingPositions writes its
            // corrections straight back into the parameter vector.
            var intervalRatios = slidingCurveParameters;

            //Calculate for the first point whether it lies on the surface line
            var surfacePoint = SurfacePointsDetermination(outerSpencerSlipPlane.CalcPoints[0], innerSpencerSlipPlane.CalcPoints[0], intervalRatios[0], surfaceLine);
            // The first ratio is measured along the surface line from the outer point toward the
            // inner point.
            if (surfacePoint != null)
                spencerPlane.SpencerSlipPlane.Add(surfacePoint);

            //Calculate for all middle points if they lie on the surface line
            for (var i = 1; i < numberOfPoints - 1 ; i++)
            {
                // Interior points are interpolated on the straight segment between their outer and
                // inner calculation points, not along the surface.
                var innerSpencerPoint = innerSpencerSlipPlane.CalcPoints[i];
                var outerSpencerPoint = outerSpencerSlipPlane.CalcPoints[i];
                //Interval search
                var intervalPoint = GetIntervalPoint(outerSpencerPoint, innerSpencerPoint, intervalRatios[i]);
                if (intervalPoint != null)
                {
                    spencerPlane.SpencerSlipPlane.Add(intervalPoint);
                }
            }

            //Calculate for the last point whether it lies on the surface line
            surfacePoint = SurfacePointsDetermination(innerSpencerSlipPlane.CalcPoints[numberOfPoints-1], outerSpencerSlipPlane.CalcPoints[numberOfPoints-1], 
                1.0 - intervalRatios[numberOfPoints - 1], surfaceLine);
            // The last point is measured from the inner point using 1 minus the ratio, so the
            // ratio still counts from the outer side. For example, ratio 0.2 lands 80% of the
            // surface distance from inner, which is 20% from outer.
            if (surfacePoint != null)
                spencerPlane.SpencerSlipPlane.Add(surfacePoint);

            // Allowing modification shifts points so their x increases along the plane, and also
            // changes the ratios the search algorithm holds.
            if (allowInputModification)
                ForceAscendingPositions(innerSpencerSlipPlane, outerSpencerSlipPlane, surfaceLine, spencerPlane, slidingCurveParameters);

            return spencerPlane;
        }

        private Point2D SurfacePointsDetermination(Point2D minPoint, Point2D maxPoint, double intervalRatio, GeometryPointString surfaceLine)
        {
            // The signed surface distance between the two points is scaled by the ratio, then
            // walked off from minPoint along the surface line.
            var distanceFromStart = HelpFunctions.GetSignedDistanceOnBoundary(minPoint, maxPoint, surfaceLine) * intervalRatio;
            var point2D = new Point2D();
            HelpFunctions.GetPointOnBoundaryAtDistance(ref point2D, minPoint, distanceFromStart, surfaceLine);
            return point2D;
        }

        private Point2D GetIntervalPoint(Point2D outerPoint, Point2D innerPoint, double intervalRatio)
        {
            // Ratio 0 gives the outer point and 1 the inner point. For example, outer (0, 0),
            // inner (10, -4) and ratio 0.25 give (2.5, -1).
            var x = outerPoint.X + intervalRatio * (innerPoint.X - outerPoint.X);
            var z = outerPoint.Z + intervalRatio * (innerPoint.Z - outerPoint.Z);

            return new Point2D(x, z);
        }

        /// <summary>
        /// Only interior points move; the first and last stay fixed. Index i of the plane lines up
        /// with calculation point i and genome[i], because GetFreeSlidingPlane adds one point per
        /// calculation point. The first pass handles points that reach the last point's x. The
        /// second pass handles points that fall back behind the previous accepted x.
        /// </summary>
        private void ForceAscendingPositions(SpencerSlipPlane innerSpencerSlipPlane, SpencerSlipPlane outerSpencerSlipPlane,
            GeometryPointString surfaceLine, SlidingPlane spencerPlane, double[] genome)
        {
            var spencerSlipPlane = spencerPlane.SpencerSlipPlane;
            var lastValidPositionIndex = 0;
            var nextValidPositionIndex = spencerSlipPlane.Count - 1;
            var lastValidX = spencerSlipPlane[0].X;
            var nextValidX = spencerSlipPlane[spencerSlipPlane.Count - 1].X;
            for (var i = 1; i < spencerSlipPlane.Count - 1; i++)
            {
                // A point within 0.001 of the last point's x, or beyond it, is spread by index
                // between the last accepted x and the final x. For example, x values 0, 3, 12, 10
                // move the 12 to 3 + (10 - 3) * 1 / 2 = 6.5.
                if (spencerSlipPlane[i].X + 0.001 >= spencerSlipPlane[spencerSlipPlane.Count - 1].X)
                {
                    var newX = lastValidX + (nextValidX - lastValidX) * (i - lastValidPositionIndex) / (nextValidPositionIndex - lastValidPositionIndex);
                    // AdaptPosition moves the point onto its segment between calculation points.
                    // It returns the ratio that reproduces the new position, and that ratio
                    // replaces the genome entry.
                    genome[i] = AdaptPosition(newX, innerSpencerSlipPlane.CalcPoints[i], outerSpencerSlipPlane.CalcPoints[i], spencerSlipPlane[i], 
                        (i == 0 || i == spencerSlipPlane.Count - 1), surfaceLine);
                }
                else
                {
                    // An accepted point becomes the left anchor for the next interpolation.
                    lastValidPositionIndex = i;
                    lastValidX = spencerSlipPlane[i].X;
                }
            }

            // The second pass restarts from the first point. nextValidX stays NaN until a later
            // point at or beyond the anchor x is found.
            lastValidPositionIndex = 0;
            nextValidPositionIndex = 0;
            lastValidX = spencerSlipPlane[0].X;
            nextValidX = double.NaN;
            for (var i = 1; i < spencerSlipPlane.Count - 1; i++)
            {
                if (spencerSlipPlane[i].X < lastValidX)
                {
                    // The forward search runs again only once i reaches the cached target, so a
                    // run of lagging points shares one target. For example, x values 0, 4, 2, 6
                    // find index 3 and move the 2 to 4 + (6 - 4) * 1 / 2 = 5.
                    if (nextValidPositionIndex <= i)
                    {
                        for (var j = i + 1; j < spencerSlipPlane.Count; j++)
                        {
                            if (spencerSlipPlane[j].X >= lastValidX)
                            {
                                nextValidPositionIndex = j;
                                nextValidX = spencerSlipPlane[j].X;
                                break;
                            }
                        }
                    }

                    var newX = lastValidX + (nextValidX - lastValidX) * (i - lastValidPositionIndex) / (nextValidPositionIndex - lastValidPositionIndex);
                    genome[i] = AdaptPosition(newX, innerSpencerSlipPlane.CalcPoints[i], outerSpencerSlipPlane.CalcPoints[i], spencerSlipPlane[i],
                        (i == 0 || i == spencerSlipPlane.Count - 1), surfaceLine);
                }
                else
                {
                    lastValidPositionIndex = i;
                    lastValidX = spencerSlipPlane[i].X;
                }
            }
        }

        /// <summary>
        /// Updates point in place and returns its ratio. For non-boundary points the ratio runs
        /// from outer (0) to inner (1) on the straight segment. For boundary points it is the
        /// surface distance from inner divided by the total, and the point is put back on the
        /// surface.
        /// </summary>
        private static double AdaptPosition(double newX, Point2D innerPoint, Point2D outerPoint, Point2D point, bool isBoundaryPoint, GeometryPointString surfaceLine)
        {
            var validX = 0.0;
            if (isBoundaryPoint)
            {
                // newX is first bounded below by inner.X and above by outer.X, then given the
                // surface z at that x.
                newX = Math.Min(Math.Max(newX, innerPoint.X), outerPoint.X);
                point.X = newX;
                point.Z = surfaceLine.GetZatX(point.X);

                var outerDistance = HelpFunctions.GetSignedDistanceOnBoundary(innerPoint, point, surfaceLine);
                var innerDistance = HelpFunctions.GetSignedDistanceOnBoundary(point, outerPoint, surfaceLine);
                validX = outerDistance / (outerDistance + innerDistance);
                validX = Math.Min(Math.Max(0.0, validX), 1.0);

                var adaptedPoint = new Point2D();
                HelpFunctions.GetPointOnBoundaryAtDistance(ref adaptedPoint, innerPoint, validX * (outerDistance + innerDistance), surfaceLine);
                point.X = adaptedPoint.X;
                point.Z = adaptedPoint.Z;
            }
            else
            {
                // For example, outer (0, 0), inner (10, -5) and newX 4 give ratio 0.4 and point
                // (4, -2). A newX outside the segment is clamped to the nearer end.
                var maxX = innerPoint.X;
                var minX = outerPoint.X;
                validX = (newX - minX) / (maxX - minX);
                validX = Math.Min(Math.Max(0.0, validX), 1.0);

                point.X = minX + validX * (maxX - minX);
                var maxZ = innerPoint.Z;
                var minZ = outerPoint.Z;
                point.Z = minZ + validX * (maxZ - minZ);
            }
            return validX;
        }

        private static SlidingCurve GetCircularSlidingCurve(bool useFixedPoint, GeometryPoint fixedGeometryPoint, double[] slidingCurveParameters)
        {
            // With a fixed point, two parameters give the centre, and the radius is the distance
            // from the centre to that point.
            if (useFixedPoint && slidingCurveParameters.Length == 2)
            {
                var circleCenter = new GeometryPoint(slidingCurveParameters[0], slidingCurveParameters[1]);
                return new SlidingCircle
                {
                    Center = circleCenter,
                    Radius = circleCenter.GetDistance(fixedGeometryPoint)
                };
            }
            // Without a fixed point, the third parameter is a tangent level and the radius is
            // centre z minus that level. For example, centre z 12 and tangent -3 give radius 15.
            // Any other parameter count throws.
            if (!useFixedPoint && slidingCurveParameters.Length == 3)
            {
                return new SlidingCircle
                {
                    Center = new GeometryPoint(slidingCurveParameters[0], slidingCurveParameters[1]),
                    Radius = slidingCurveParameters[1] - slidingCurveParameters[2]
                };
            }

            throw new NotSupportedException(string.Format("No circular sliding curve possible with {0} parameters",
                slidingCurveParameters.Length));
        }

        /// <summary>
        /// Both circles touch the shared tangent level held in parameter 4. For example, left
        /// centre z 10 and tangent -2 give left radius 12. At least five parameters are required.
        /// </summary>
        private static SlidingCurve GetDualCircularSlidingCurve(double[] slidingCurveParameters)
        {
            return new SlidingDualCircle
            {
                LeftCircle = new GeometryPoint(slidingCurveParameters[0], slidingCurveParameters[1]),
                RightCircle = new GeometryPoint(slidingCurveParameters[2], slidingCurveParameters[3]),
                LeftRadius = slidingCurveParameters[1] - slidingCurveParameters[4],
                RightRadius = slidingCurveParameters[3] - slidingCurveParameters[4],
                TangentLine = slidingCurveParameters[4]
            };
        }
    }
}
