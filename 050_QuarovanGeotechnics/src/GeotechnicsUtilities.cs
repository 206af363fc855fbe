/*
 * Combines a surface line (a polyline of ground points) with a 2D soil cross-section into a new
 * soil profile whose geometry ends at that line. CombineSurfaceLineWithSoilProfile2D checks the
 * input, then clones and rounds both inputs and moves the profile by the x shift. It then adds
 * crossing points to the line, builds a geometry that is cut or extended to the line's x-range and
 * contains the line as curves, and regenerates the surfaces. Last, it drops the surfaces above the
 * line, rebuilds the soil layers from the original layers and carries over the preconsolidation
 * stresses. The private helpers all change the one GeometryData held by the result profile, so
 * their order matters. RemoveGeometryDataAboveSurfaceLine is public and works on any GeometryData;
 * failures are raised as GeotechnicsUtilitiesException with localized text.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geometry;
using Quarovan.Mathematics;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// The geotechnics utilities exception.
    /// </summary>
    public class GeotechnicsUtilitiesException : System.Exception
    {
        /// <summary>
        /// Raised with a localized message when the line and profile cannot be combined, or when
        /// the combined geometry fails validation.
        /// </summary>
        public GeotechnicsUtilitiesException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Holds no fields; every method works only on its arguments, so one instance can be reused for
    /// any number of combinations.
    /// </summary>
    public class GeotechnicsUtilities
    {
        /// <summary>
        /// This method extends the provided 2D geometry with the provided surface line data.
        /// </summary>
        /// <param name="surfaceLine">The surface line to be added to the profile data.</param>
        /// <param name="soilProfile2D">The 2D Geometry to be extended.</param>
        /// <param name="defaultSoil">The default soil</param>
        /// <param name="shift">A shift in x-direction to be applied to the surface line data upon combination.</param>
        /// <returns>The combined soilprofile2D.</returns>
        public SoilProfile2D CombineSurfaceLineWithSoilProfile2D(LocalizedGeometryPointString surfaceLine, SoilProfile2D soilProfile2D, Soil defaultSoil, double shift)
        {
            // No proper input: return null.
            if (soilProfile2D == null || soilProfile2D.Surfaces.Count == 0)
            {
                // An empty profile gives null rather than an exception, so callers must check the
                // result for null.
                return null;
            }

            if (surfaceLine == null || surfaceLine.Points.Count == 0)
            {
                // A line with one point passes this check, but BuildGeometryModel then skips all
                // line-related steps because they need at least two points.
                return null;
            }

            // Runs on the original, unrounded inputs before any cloning; a line whose lowest z is
            // -5.2 against a profile whose lowest point is at -5.0 throws, while equal values are
            // allowed.
            ThrowIfSurfaceLineIsAtLeastPartiallyBeneathGeometry(surfaceLine, soilProfile2D);

            // Created outside the delegate so it can be returned after the call;
            // BuildGeometryModel replaces its Geometry with the combined one.
            var result = new SoilProfile2D();

            // All combination work runs inside the delegate given to
            // DataEventPublisher.InvokeWithoutPublishingEvents, and result is filled in there and
            // read after the call returns.
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {

                // Working on clones keeps the caller's profile and line untouched by the rounding,
                // shifting, cutting and splitting that follow.
                var cloneProfile = (SoilProfile2D) soilProfile2D.Clone();
                var cloneSurfaceline = surfaceLine.Clone();

                // Rounding both inputs first lets coordinate lookups such as GetPoint and the
                // 0.001 tolerance checks match points that should coincide.
                RoundCoordinates(cloneSurfaceline, cloneProfile);

                // The shift is rounded with the line's rounding, so the shifted profile points
                // stay on the same grid as the rounded line points.
                shift = cloneSurfaceline.RoundValue(shift);

                //shift the soil profile points (for example in case it is a shifted semi 2D (D-Gear))
                if (Math.Abs(shift) >= 0.0)
                {
                    // Every profile point moves by the shift; with a shift of 10, a point at x 0
                    // goes to 10, and Rebox then recomputes the bounds from the moved points.
                    foreach (var p in cloneProfile.Geometry.Points)
                    {
                        p.X += shift;
                    }
                    
                    cloneProfile.Geometry.Rebox();
                }

                if (cloneProfile.Geometry.Right < surfaceLine.GetMinX() || cloneProfile.Geometry.Left > surfaceLine.GetMaxX())
                {
                    // Thrown when the shifted profile and the line share no x-range; for example,
                    // a profile whose right edge is 20 against a line that starts at 25.
                    throw new GeotechnicsUtilitiesException(string.Format(
                        LocalizationManager.GetTranslatedText(GetType(), "SurfaceLineBeyondProfile"),
                        surfaceLine.Name, soilProfile2D.Name));
                }

                //store the original surfaces, we need to copy from soillayerinformation after boundary related cutting and extending
                var cloneProfileLayers = (SoilProfile2D) cloneProfile.Clone();

                // The layers come from a separate clone, so later edits to the working geometry
                // cannot reach the layer objects that ReconstructSurfaces matches against.
                var oldSurfaces = new List<SoilLayer2D>();
                oldSurfaces.AddRange(cloneProfileLayers.Surfaces);

                //check intersections between surfaceline and each soil boundary, add these points to the hydraulic boundary so crossings are added to the hydraulic boundary database for semi 2Ds. (11765 Klei_in_dijk-van-een-sloot-geval-1)
                AddGeometryIntersectionsToSurfaceLine(cloneProfile.Geometry, ref cloneSurfaceline);

                // result.Geometry is built from a fresh clone of the shifted profile, adapted to
                // the line's x-range, with the line added as curves and the surfaces regenerated.
                BuildGeometryModel(cloneSurfaceline, cloneProfile, ref result);

                // Must run after regeneration, because it tests the regenerated surfaces against
                // the line.
                RemoveGeometryDataOfSoilProfileAboveSurfaceLine(ref result, cloneSurfaceline);

                // Needs the final surface set, so it comes after the removal above; each remaining
                // surface becomes one layer.
                ReconstructSurfaces(ref result, cloneProfile, oldSurfaces, defaultSoil);

                // The same shift is applied to the stresses, so they keep their place relative to
                // the shifted soil points.
                ReconstructPreConsolidations(ref result, cloneProfile, shift);

                var validationResults = result.Geometry.ValidateGeometry();

                if (validationResults.Any())
                {
                    // Only the first validation message is appended to the localized prefix, even
                    // when several are found.
                    throw new GeotechnicsUtilitiesException(LocalizationManager.GetTranslatedText(this, "CombinedGeometry") + validationResults[0].Text);
                }
            });

            // Runs after the delegate returns, so the bounds reflect the final, cleaned geometry.
            result.Geometry.Rebox();

            return result;
        }

        /// <summary>
        /// Does nothing for a null line or one with fewer than two points. For each surface whose
        /// outer loop GetPosition reports as above the line, it removes that surface and clears the
        /// curve references to it. It then drops every loop that no remaining surface uses as its
        /// outer or inner loop. Loose curves and points are cleaned up once at the end; the ref
        /// object is changed in place and never replaced.
        /// </summary>
        public void RemoveGeometryDataAboveSurfaceLine(ref GeometryData result, GeometryPointString surfaceLine)
        {
            if (surfaceLine != null && surfaceLine.Points.Count > 1)
            {
                // A snapshot is needed because surfaces are removed from result.Surfaces inside
                // this loop.
                var allSurfaces = result.Surfaces.ToArray();
                foreach (var surface in allSurfaces)
                {
                    if (surfaceLine.GetPosition(surface.OuterLoop)==RelativeXzPosition.AboveGeometricLine)
                    {
                        result.Surfaces.Remove(surface);
                        // Clearing the left and right references means no curve keeps pointing at
                        // a surface that is no longer in result.Surfaces.
                        foreach (var loop in surface.OuterLoop.CurveList)
                        {
                            if (loop.SurfaceAtLeft == surface)
                            {
                                loop.SurfaceAtLeft = null;
                            }

                            if (loop.SurfaceAtRight == surface)
                            {
                                loop.SurfaceAtRight = null;
                            }
                        }

                        var allLoops = result.Loops.ToArray();
                        foreach (var loop in allLoops)
                        {
                            // A loop survives only if some remaining surface uses it as its outer
                            // loop or as one of its inner loops; this check is repeated after each
                            // removed surface.
                            if (result.Surfaces.Count(s => s.OuterLoop == loop) <= 0 && result.Surfaces.Count(s => s.InnerLoops.Contains(loop)) <= 0)
                            {
                                result.Loops.Remove(loop);
                            }

                        }
                    }

                }

                // Curves are cleaned up before points, once all surfaces have been handled.
                result.DeleteLooseCurves();
                result.DeleteLoosePoints();
            }

        }


        /// <summary>
        /// Gathers the points where the line crosses each surface's outer loop. Each candidate is
        /// appended to the line only when GetPointAt finds no line point at its x and z, and the
        /// line is then re-sorted by x, which the later steps rely on when they walk it in order.
        /// </summary>
        private void AddGeometryIntersectionsToSurfaceLine(GeometryData geometry, ref LocalizedGeometryPointString cloneSurfaceline)
        {
            //collect all points in the geometry
            List<GeometryPoint> geometryPoints = new List<GeometryPoint>();
            foreach (var surface in geometry.Surfaces)
            {
                foreach (var p in cloneSurfaceline.IntersectionXzPointsWithGeometryPointList(surface.OuterLoop.Points))
                {
                    geometryPoints.Add(p);
                }
            }

            //add the points to the line if they don't belong to it already
            foreach (var p in geometryPoints)
            {
                // A point where the line already has a vertex is not added again.
                var pointOfGeometryInclSurfaceLine = cloneSurfaceline.GetPointAt(p.X, p.Z);
                if (pointOfGeometryInclSurfaceLine == null)
                {
                    // Appended at the end of the list; the sort below puts it back in x order.
                    cloneSurfaceline.Points.Add(p);
                }
            }

            //sort the line
            cloneSurfaceline.SortPointsByXAscending();

        }

        /// <summary>
        /// Compares the lowest z of the line with the lowest z of any geometry point; a line that
        /// touches the bottom exactly is accepted.
        /// </summary>
        private void ThrowIfSurfaceLineIsAtLeastPartiallyBeneathGeometry(LocalizedGeometryPointString surfaceLine, SoilProfile2D soilProfile2D)
        {
            if (surfaceLine.GetMinZ() < soilProfile2D.Geometry.MinGeometryPointsZ)
            {
                throw new GeotechnicsUtilitiesException(
                    string.Format(LocalizationManager.GetTranslatedText(GetType(), "SurfaceLineIsBelowProfile"),
                        surfaceLine.Name, soilProfile2D.Name));
            }
        }

        /// <summary>
        /// Clones the shifted profile again, so the profile passed in keeps its geometry. With
        /// fewer than three curves, result keeps the raw clone and no line is merged. Otherwise
        /// loose curves are removed and bounds recomputed. If the line has at least two points, the
        /// geometry is fitted to its x-range, the line is added and every surface is rebuilt by
        /// RegenerateGeometry from the combined curve network.
        /// </summary>
        private void BuildGeometryModel(LocalizedGeometryPointString surfaceLine, SoilProfile2D soilProfile2D, ref SoilProfile2D result)
        {
            var cloneProfile = (SoilProfile2D) soilProfile2D.Clone();

            result.Geometry = cloneProfile.Geometry;

            if (result.Geometry.Curves == null || result.Geometry.Curves.Count < 3)
            {
                return;
            }

            result.Geometry.DeleteLooseCurves();

            result.Geometry.Rebox();

            if (surfaceLine != null && surfaceLine.Points.Count > 1)
            {
                AdaptGeometryToSurfacelineLimits(surfaceLine, ref result);
                AddLeadingSurfaceLineToGeometry(ref result, surfaceLine);
                // Marking all points and curves as newly affected and clearing the surfaces makes
                // RegenerateGeometry rebuild every surface, including those split by the new line
                // curves.
                result.Geometry.NewlyEffectedPoints.AddRange(result.Geometry.Points);
                result.Geometry.NewlyEffectedCurves.AddRange(result.Geometry.Curves);
                result.Geometry.Surfaces.Clear();
                result.Geometry.RegenerateGeometry();
                result.Geometry.DeleteLoosePoints();
                result.Geometry.DeleteLooseCurves();
            }
        }

        /// <summary>
        /// Each side is handled on its own, and a side that already equals the line's bound is left
        /// alone; for example, geometry from -10 to 50 with a line from 0 to 60 is cut on the left
        /// at 0 and extended on the right to 60.
        /// </summary>
        private void AdaptGeometryToSurfacelineLimits(LocalizedGeometryPointString surfaceLine, ref SoilProfile2D result)
        {
            var surfaceLineBounds = surfaceLine.GetGeometryBounds();

            if (result.Geometry.Left > surfaceLineBounds.Left)
            {
                ExtendGeometryLeft(ref result, surfaceLineBounds.Left);
            }
            else if (result.Geometry.Left < surfaceLineBounds.Left)
            {
                CutGeometryLeft(ref result, surfaceLineBounds.Left);
            }

            if (result.Geometry.Right > surfaceLineBounds.Right)
            {
                CutGeometryRight(ref result, surfaceLineBounds.Right);
            }
            else if (result.Geometry.Right < surfaceLineBounds.Right)
            {
                ExtendGeometryRight(ref result, surfaceLineBounds.Right);
            }
        }

        /// <summary>
        /// Copies each left boundary point, taken bottom to top, to x = toX at the same z and joins
        /// the old and new points with a horizontal curve. Vertical curves between consecutive new
        /// points form the new left edge. The old vertical edge curves (ends within 0.001 in x) are
        /// then deleted, so the extended strips meet the old layers directly. leftCurves is read
        /// before the new curves exist, so the new edge is never deleted.
        /// </summary>
        private void ExtendGeometryLeft(ref SoilProfile2D result, double toX)
        {
            var sortedLeftPoints = result.Geometry.GetLeftPoints().OrderBy(x => x.Z).ToArray();
            var leftCurves = result.Geometry.GetLeftCurves();

            GeometryPoint previousPoint = null;
            for (int i = 0; i < sortedLeftPoints.Length; i++)
            {
                var newPoint = new GeometryPoint(toX, 0, sortedLeftPoints[i].Z);
                result.Geometry.Points.Add(newPoint);

                var curve = new GeometryCurve(newPoint, sortedLeftPoints[i]);
                result.Geometry.Curves.Add(curve);

                // The lowest new point has no lower neighbour to connect to.
                if (i > 0)
                {
                    var curveUpwards = new GeometryCurve(newPoint, previousPoint);
                    result.Geometry.Curves.Add(curveUpwards);
                }

                previousPoint = newPoint;
            }

            foreach (var leftCurve in leftCurves)
            {
                if (Math.Abs(leftCurve.HeadPoint.X - leftCurve.EndPoint.X) < 0.001)
                {
                    result.Geometry.DeleteCurve(leftCurve);
                }
            }

            result.Geometry.Rebox();
            // Set after Rebox so the stored left bound is exactly toX.
            result.Geometry.Left = toX;
        }

        /// <summary>
        /// Builds a vertical segment at atX that reaches one unit beyond the highest and lowest
        /// points, so it crosses every curve spanning atX; z from -20 to 5 gives a segment from -21
        /// to 6. It is never added to the geometry.
        /// </summary>
        private GeometryCurve GetIntersectionCurveAt(ref SoilProfile2D result, double atX)
        {

            var boundaryTopPoint = new GeometryPoint(atX, 0, result.Geometry.MaxGeometryPointsZ + 1);
            var boundaryBottomPoint = new GeometryPoint(atX, 0, result.Geometry.MinGeometryPointsZ - 1);
            var curveAtXBoundary = new GeometryCurve(boundaryTopPoint, boundaryBottomPoint);
            return curveAtXBoundary;
        }

        /// <summary>
        /// An existing point at the same coordinates is reused instead of adding a duplicate. The
        /// original curve is shortened to end at the split point and a new curve runs from there to
        /// the old end, so together they keep the original direction.
        /// </summary>
        private void SplitCurveAtPoint(GeometryData geometry, GeometryCurve geometryCurve, GeometryPoint splitPoint)
        {
            var existingPointForSplit = geometry.GetPoint(new Point3D(splitPoint.X, splitPoint.Y, splitPoint.Z));
            if (existingPointForSplit == null)
            {
                geometry.Points.Add(splitPoint);
            }
            else
            {
                splitPoint = existingPointForSplit;
            }

            var oldEndPoint = geometryCurve.EndPoint;
            geometryCurve.EndPoint = splitPoint;
            var newCurve = new GeometryCurve(splitPoint, oldEndPoint);
            geometry.Curves.Add(newCurve);
        }

        /// <summary>
        /// Splits every curve that strictly crosses atX, then deletes every point left of atX -
        /// 0.001; the tolerance keeps the points created on the cut. Afterwards the left bound is
        /// set to atX and AddMissingBoundaryCurves closes the new left edge.
        /// </summary>
        private void CutGeometryLeft(ref SoilProfile2D result, double atX)
        {
            var curveAtXBoundary = GetIntersectionCurveAt(ref result, atX);

            var allCurves = result.Geometry.Curves.ToArray();
            foreach (var geometryCurve in allCurves)
            {
                var geometryIntersection = new Point2D();
                var headPoint = new Point2D(geometryCurve.HeadPoint.X, geometryCurve.HeadPoint.Z);
                var endPoint = new Point2D(geometryCurve.EndPoint.X, geometryCurve.EndPoint.Z);

                //no need to process when head and end are on atX boundary, or outside
                if ((Math.Abs(headPoint.X - atX) > 0.001) && (Math.Abs(endPoint.X - atX) > 0.001))
                {

                    //find intersection of curve and boundary
                    var boundaryHeadPoint = new Point2D(curveAtXBoundary.HeadPoint.X, curveAtXBoundary.HeadPoint.Z);
                    var boundaryEndPoint= new Point2D(curveAtXBoundary.EndPoint.X, curveAtXBoundary.EndPoint.Z);
                    // Only a strict intersection splits a curve; touching or collinear cases leave
                    // it as it is.
                    if (Routines2D.DetermineIf2DLinesIntersectStrickly(headPoint, endPoint, boundaryHeadPoint, boundaryEndPoint, ref geometryIntersection) == LineIntersection.Intersects)
                    {
                        var geometryIntersectionPoint = new GeometryPoint(geometryIntersection.X, 0, geometryIntersection.Y);
                        SplitCurveAtPoint(result.Geometry, geometryCurve, geometryIntersectionPoint);
                    }
                }
            }

            // A snapshot is needed because DeletePoint changes the Points collection while this
            // loop runs.
            var solePoints = result.Geometry.Points.ToArray();
            for (int i = 0; i < solePoints.Length; i++)
            {
                if (solePoints[i].X < atX - 0.001)
                {
                    result.Geometry.DeletePoint(solePoints[i]);
                }
            }

            result.Geometry.Rebox();
            result.Geometry.Left = atX;

            // Sorting the edge points by z makes each consecutive pair one vertical segment of the
            // new boundary.
            var sortedLeftPoints = result.Geometry.GetLeftPoints().OrderBy(a => a.Z).ToList();
            AddMissingBoundaryCurves(ref result, sortedLeftPoints);
        }

        /// <summary>
        /// Mirrors ExtendGeometryLeft, except that the horizontal curves run from the old boundary
        /// point to the new point at toX.
        /// </summary>
        private void ExtendGeometryRight(ref SoilProfile2D result, double toX)
        {
            var sortedRightPoints = result.Geometry.GetRightPoints().OrderBy(x => x.Z).ToArray();
            var rightCurves = result.Geometry.GetRightCurves();

            GeometryPoint previousPoint = null;
            for (int i = 0; i < sortedRightPoints.Length; i++)
            {
                var newPoint = new GeometryPoint(toX, 0, sortedRightPoints[i].Z);
                result.Geometry.Points.Add(newPoint);

                var curve = new GeometryCurve(sortedRightPoints[i], newPoint);
                result.Geometry.Curves.Add(curve);

                if (i > 0)
                {
                    var curveUpwards = new GeometryCurve(newPoint, previousPoint);
                    result.Geometry.Curves.Add(curveUpwards);
                }

                previousPoint = newPoint;
            }

            foreach (var rightCurve in rightCurves)
            {
                if (Math.Abs(rightCurve.HeadPoint.X - rightCurve.EndPoint.X) < 0.001)
                {
                    result.Geometry.DeleteCurve(rightCurve);
                }
            }

            result.Geometry.Rebox();
            result.Geometry.Right = toX;
        }

        /// <summary>
        /// Mirrors CutGeometryLeft on the right side: crossing curves are split at atX and points
        /// beyond atX + 0.001 are deleted before the right edge is closed.
        /// </summary>
        private void CutGeometryRight(ref SoilProfile2D result, double atX)
        {
            var curveAtXBoundary = GetIntersectionCurveAt(ref result, atX);

            var allCurves = result.Geometry.Curves.ToArray();
            foreach (var geometryCurve in allCurves)
            {
                var geometryIntersection = new Point2D();
                var headPoint = new Point2D(geometryCurve.HeadPoint.X, geometryCurve.HeadPoint.Z);
                var endPoint = new Point2D(geometryCurve.EndPoint.X, geometryCurve.EndPoint.Z);

                //no need to process when head and end are on atX boundary, or outside
                if ((Math.Abs(headPoint.X - atX) > 0.001) && (Math.Abs(endPoint.X - atX) > 0.001))
                {

                    //find intersection of curve and boundary
                    var boundaryHeadPoint = new Point2D(curveAtXBoundary.HeadPoint.X, curveAtXBoundary.HeadPoint.Z);
                    var boundaryEndPoint = new Point2D(curveAtXBoundary.EndPoint.X, curveAtXBoundary.EndPoint.Z);
                    if (Routines2D.DetermineIf2DLinesIntersectStrickly(headPoint, endPoint, boundaryHeadPoint, boundaryEndPoint, ref geometryIntersection) == LineIntersection.Intersects)
                    {
                        var geometryIntersectionPoint = new GeometryPoint(geometryIntersection.X, 0, geometryIntersection.Y);
                        SplitCurveAtPoint(result.Geometry, geometryCurve, geometryIntersectionPoint);
                    }
                }
            }

            var solePoints = result.Geometry.Points.ToArray();
            for (int i = 0; i < solePoints.Length; i++)
            {
                if (solePoints[i].X > atX + 0.001)
                {
                    result.Geometry.DeletePoint(solePoints[i]);
                }
            }

            result.Geometry.Rebox();
            result.Geometry.Right = atX;

            var sortedRightPoints = result.Geometry.GetRightPoints().OrderBy(a => a.Z).ToList();
            AddMissingBoundaryCurves(ref result, sortedRightPoints);
        }


        /// <summary>
        /// Checks each consecutive pair of boundary points by its midpoint; if no curve passes
        /// through it, a curve joining the pair is added. Points at x 0 with z -10 and -4 give the
        /// midpoint (0, -7). Lists with fewer than two points add nothing.
        /// </summary>
        private void AddMissingBoundaryCurves(ref SoilProfile2D result, List<GeometryPoint> boundaryPoints)
        {
            for (int i = 1; i < boundaryPoints.Count; i++)
            {
                var middleOfCurveToFind = new Point3D((boundaryPoints[i-1].X+boundaryPoints[i].X)/2, (boundaryPoints[i - 1].Y + boundaryPoints[i].Y) / 2, (boundaryPoints[i - 1].Z + boundaryPoints[i].Z) / 2);
                var curves = new List<GeometryCurve>();
                result.Geometry.GetCurvesCoincidingInputPoint(middleOfCurveToFind, ref curves);
                if (curves.Count == 0)
                {
                    //missing curve, create it
                    var curve = new GeometryCurve(boundaryPoints[i-1], boundaryPoints[i]);
                    result.Geometry.Curves.Add(curve);
                }
            }
        }
        
        /// <summary>
        /// Walks the line points in order and clones each one, so the geometry gets its own point
        /// objects. The first and last points are connected through
        /// HandleConnectionPointOfSurfaceLineToGeometry. An interior point reuses any geometry
        /// point at the same coordinates and is added otherwise. Consecutive points are joined by a
        /// curve unless one already links them in either direction.
        /// </summary>
        private void AddLeadingSurfaceLineToGeometry(ref SoilProfile2D result, LocalizedGeometryPointString surfaceLine)
        {
            var points = surfaceLine.Points;
            var geometryData = result.Geometry;

            var current = (GeometryPoint)points[0].Clone();
            var startPoint = new Point3D(current.X, current.Y, current.Z);
            current = HandleConnectionPointOfSurfaceLineToGeometry(ref result, startPoint, current, geometryData, true);

            for (int i = 1; i < points.Count; i++)
            {
                var previous = current;
                current = (GeometryPoint)points[i].Clone(); 

                if (i == points.Count - 1)
                {
                    var finishPoint = new Point3D(current.X, current.Y, current.Z);
                    // The last point goes through the same connection handling as the first, but
                    // against the right boundary.
                    current = HandleConnectionPointOfSurfaceLineToGeometry(ref result, finishPoint, current, geometryData, false);
                }
                else
                {
                    var currentPoint = new Point3D(current.X, current.Y, current.Z);
                    var existingPoint = result.Geometry.GetPoint(currentPoint);
                    if (existingPoint != null)
                    {
                        current = existingPoint;
                    }
                    else
                    {
                        geometryData.Points.Add(current);
                    }
                }

                var newCurve = new GeometryCurve(previous, current);
                if (!DoesCurveExist(result.Geometry, newCurve))
                {
                    result.Geometry.Curves.Add(newCurve);
                }
            }
        }

        /// <summary>
        /// Compares ends with == in both directions, so a curve running the opposite way counts as
        /// already present.
        /// </summary>
        private bool DoesCurveExist(GeometryData geometry, GeometryCurve newCurve)
        {
            foreach (var geometryCurve in geometry.Curves)
            {
                if ((geometryCurve.HeadPoint == newCurve.HeadPoint && geometryCurve.EndPoint == newCurve.EndPoint)
                    || (geometryCurve.HeadPoint == newCurve.EndPoint && geometryCurve.EndPoint == newCurve.HeadPoint))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses an existing point at the location when there is one. If the point lies on no curve,
        /// it is added and joined to the highest point of the left or right boundary, as
        /// forLeftSide chooses. If it lies on exactly one curve, that curve is split there. With
        /// two or more coinciding curves neither branch runs, and the point is returned without
        /// being added.
        /// </summary>
        private GeometryPoint HandleConnectionPointOfSurfaceLineToGeometry(ref SoilProfile2D result, Point3D startPoint, GeometryPoint current, GeometryData data, bool forLeftSide)
        {
            var existingPoint = result.Geometry.GetPoint(startPoint);
            if (existingPoint != null)
            {
                current = existingPoint;
            }
            else
            {
                var curves = new List<GeometryCurve>();
                result.Geometry.GetCurvesCoincidingInputPoint(startPoint, ref curves);
                if (curves.Count == 0)
                {
                    GeometryPoint otherPoint;
                    if (forLeftSide)
                    {
                        otherPoint = result.Geometry.GetLeftPoints().OrderBy(a => a.Z).Last();
                    }
                    else
                    {
                        otherPoint = result.Geometry.GetRightPoints().OrderBy(a => a.Z).Last();
                    }

                    data.Points.Add(current);
                    var newCurve = new GeometryCurve(otherPoint, current);
                    data.Curves.Add(newCurve);
                }
                else if (curves.Count == 1)
                {
                    SplitCurveAtPoint(data, curves[0], current);
                }
            }
            return current;
        }

        private void RemoveGeometryDataOfSoilProfileAboveSurfaceLine(ref SoilProfile2D result, LocalizedGeometryPointString surfaceLine)
        {
            // A property cannot be passed by ref, so the geometry goes through a local and is
            // assigned back.
            var geometryData = result.Geometry;
            RemoveGeometryDataAboveSurfaceLine(ref geometryData, surfaceLine);
            result.Geometry = geometryData;
        }

        /// <summary>
        /// Creates one layer per regenerated surface, starting with defaultSoil. If
        /// GetOriginalLayerFromOldSurfaces finds a matching original layer that has a soil, its
        /// soil, aquifer flag, interpolation model, colour and description are copied. Otherwise
        /// the layer keeps defaultSoil, which is null when null was passed.
        /// </summary>
        private void ReconstructSurfaces(ref SoilProfile2D result, SoilProfile2D soilProfile2D, List<SoilLayer2D> oldSurfaces, Soil defaultSoil)
        {
            result.Surfaces.Clear();
            foreach (var geometrySurface in result.Geometry.Surfaces)
            {
                var newLayer = new SoilLayer2D
                {
                    GeometrySurface = geometrySurface, 
                    Soil = defaultSoil
                };

                var originalLayer = soilProfile2D.GetOriginalLayerFromOldSurfaces(geometrySurface, oldSurfaces);
                if (originalLayer != null && originalLayer.Soil != null)
                {
                    newLayer.Soil = originalLayer.Soil;
                    newLayer.IsAquifer = originalLayer.IsAquifer;
                    newLayer.WaterpressureInterpolationModel = originalLayer.WaterpressureInterpolationModel;
                    newLayer.Color = originalLayer.Color;
                    newLayer.Description = originalLayer.Description;
                }

                result.Surfaces.Add(newLayer);
            }
        }
        /// <summary>
        /// Moves each stress by the shift and adds the same object to result, so the stresses in
        /// cloneProfile are changed as well.
        /// </summary>
        private void ReconstructPreConsolidations(ref SoilProfile2D result, SoilProfile2D cloneProfile, double shift)
        {
            foreach (var preConsolidationStress in cloneProfile.PreconsolidationStresses)
            {
                preConsolidationStress.X = preConsolidationStress.X + shift;
                result.PreconsolidationStresses.Add(preConsolidationStress);
            }
        }

        /// <summary>
        /// Rounds x and z of each profile point (y is left as it is), the geometry's right, left
        /// and bottom bounds, and the line's own point coordinates.
        /// </summary>
        private void RoundCoordinates(LocalizedGeometryPointString surfaceLine, SoilProfile2D soilProfile2D)
        {
            var points = soilProfile2D.Geometry.Points;
            foreach (var point in points)
            {
                point.X = point.RoundValue(point.X);
                point.Z = point.RoundValue(point.Z);
            }

            soilProfile2D.Geometry.Right = soilProfile2D.Geometry.RoundValue(soilProfile2D.Geometry.Right);
            soilProfile2D.Geometry.Left = soilProfile2D.Geometry.RoundValue(soilProfile2D.Geometry.Left);
            soilProfile2D.Geometry.Bottom = soilProfile2D.Geometry.RoundValue(soilProfile2D.Geometry.Bottom);

            surfaceLine.RoundPointsCoordinates();
        }
    }
}
