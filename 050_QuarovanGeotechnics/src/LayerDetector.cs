/*
 * Finds the soil layers along a vertical line at a chosen x by intersecting that line with every
 * curve of each surface's outer and inner loops. The crossings of one surface at a time are kept
 * in pointList in descending height, and each consecutive pair becomes a candidate segment. A
 * segment becomes a Layer only when its midpoint lies inside the outer loop and outside every
 * inner loop. Layers are inserted into LayerList in descending order of top height, and a final
 * pass drops any layer lying within the span of the layer above it. All lists are shared state,
 * reset at the start of every DetermineMaterials call.
 */
using System.Collections.Generic;
using Quarovan.Geometry;
using Quarovan.Mathematics;
using PointInPolygon = Quarovan.Mathematics.PointInPolygon;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.Geotechnics
{
    #region Layer Detector

    /// <summary>
    /// Define the functions and properties of the detector class
    /// </summary>
    public class LayerDetector
    {
        #region PropVars

        /// <summary>
        /// Store the soil layer surfaces
        /// </summary>
        private readonly IList<SoilLayer2D> soilSurfaces;

        /// <summary>
        /// List of that contains all intersecting surfaces (without duplicates)
        /// </summary>
        private readonly List<SoilLayer2D> intersectionSurfacesList = new List<SoilLayer2D>();

        /// <summary>
        /// List of that contains all intersections (also duplicates surfaces)
        /// </summary>
        private readonly List<LayerIntersectionPoint> pointList = new List<LayerIntersectionPoint>();

        #endregion

        /// <summary>
        /// List of determined soil layers
        /// </summary>
        public List<Layer> LayerList { get; } = new List<Layer>();

        /// <summary>
        /// Constructor for the detector class
        /// </summary>
        /// <param name="soilSurfaces">Surfaces with a soiltype</param>
        public LayerDetector(IList<SoilLayer2D> soilSurfaces)
        {
            // The list is stored by reference, so surfaces added to it later are included in the
            // next detection.
            this.soilSurfaces = soilSurfaces;
        }

        /// <summary>
        /// Detect all soil layers
        /// </summary>
        public void DetermineMaterials(double aVerticalXCoordinate)
        {
            // The coordinate has to be stored before StartDetection, because FindIntersections
            // reads it to build the vertical; the results are left in LayerList.
            verticalXCoordinate = aVerticalXCoordinate;
            StartDetection();
        }

        #region Private Methods

        /// <summary>
        /// x of the vertical line; it is 0 until DetermineMaterials sets it.
        /// </summary>
        private double verticalXCoordinate;

        /// <summary>
        /// Detection preperation
        /// </summary>
        private void StartDetection()
        {
            // Clearing first keeps the results of an earlier call out of this one. The duplicate
            // pass must run last because it compares neighbours in the complete, sorted LayerList.
            ClearLists();
            GetIntersectionPointList();
            DeleteDuplicateCurve();
        }

        /// <summary>
        /// Get a list with all intersections
        /// </summary>
        private void GetIntersectionPointList()
        {
            foreach (SoilLayer2D soilSurface in soilSurfaces)
            {
                // A surface is registered once one of its points is added, so a surface listed
                // twice in soilSurfaces is processed a second time only if its first pass found no
                // crossing.
                if (intersectionSurfacesList.Contains(soilSurface) == false)
                {
                    foreach (var curve in soilSurface.GeometrySurface.OuterLoop.CurveList)
                    {
                        // Each outer-loop curve is tested; a surface the vertical misses adds no
                        // points.
                        var headPoint = curve.HeadPoint.GetPoint3D();
                        var endPoint = curve.EndPoint.GetPoint3D();
                        FindIntersections(headPoint, endPoint, soilSurface);
                    }

                    // Inner loop edges are boundaries too, so a hole splits the vertical into
                    // separate candidate segments.
                    if (soilSurface.GeometrySurface.InnerLoops.Count > 0)
                    {
                        foreach (var innerLoop in soilSurface.GeometrySurface.InnerLoops)
                        {
                            foreach (var curve in innerLoop.CurveList)
                            {
                                var headPoint = curve.HeadPoint.GetPoint3D();
                                var endPoint = curve.EndPoint.GetPoint3D();
                                FindIntersections(headPoint, endPoint, soilSurface);
                            }
                        }
                    }

                    // Points are turned into layers for each surface and then cleared. Every pair
                    // GetLayerList sees therefore belongs to one surface, and FindLayer can take
                    // the soil from the first point.
                    if (pointList.Count > 0)
                    {
                        GetLayerList();
                        pointList.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// The function searches for every soil surface with the vertical that defines the layer positions
        /// </summary>
        private void FindIntersections(Point3D aHeadpoint, Point3D aEndPoint, SoilLayer2D aSurfaceRefKey)
        {
            // The vertical runs from 9.99999999e+8 down to -9.99999999e+8, so it can only hit
            // geometry whose height lies within that range.
            const double HighYValue = 9.99999999e+8;
            const double LowYValue = -9.99999999e+8;
            var p1 = new Point2D(verticalXCoordinate, HighYValue);
            var p2 = new Point2D(verticalXCoordinate, LowYValue);
            var aIntersectPoint = new Point2D();
            // The 2D Y of these points is treated as height: FindLayer writes it back into Z when
            // it builds layers.
            var aHeadPoint2D = aHeadpoint.GetPointXZ();
            var aEndPoint2D = aEndPoint.GetPointXZ();

            // A proper crossing adds one point. For example, the vertical at x = 5 and a curve
            // from (0, 2) to (10, 4) give the point (5, 3).
            var detachr = Routines2D.DetermineIf2DLinesIntersectStrickly(p1, p2, aHeadPoint2D, aEndPoint2D, ref aIntersectPoint);
            if (detachr == LineIntersection.Intersects)
            {
                var newLayerIntersection = new LayerIntersectionPoint(aIntersectPoint, aSurfaceRefKey);
                AddPointToList(newLayerIntersection);
                return;
            }

            if (detachr == LineIntersection.NoIntersection || detachr == LineIntersection.Parallel)
            {
                // If the routine reports no crossing or parallel lines, a curve lying on the
                // vertical itself, with both ends within 0.001 of it, contributes both of its end
                // points; for example, a curve from (5, 1) to (5, 6) adds (5, 1) and (5, 6). Any
                // other result adds nothing.
                if (Routines2D.DoesPointExistInLine(p1, p2, aHeadPoint2D, 0.001) &&
                    Routines2D.DoesPointExistInLine(p1, p2, aEndPoint2D, 0.001))
                {
                    var newLayerIntersection = new LayerIntersectionPoint(aHeadPoint2D, aSurfaceRefKey);
                    AddPointToList(newLayerIntersection);
                    var newLayerIntersection2 = new LayerIntersectionPoint(aEndPoint2D, aSurfaceRefKey);
                    AddPointToList(newLayerIntersection2);
                }
            }
        }

        /// <summary>
        /// Detect the layers
        /// </summary>
        private void GetLayerList()
        {
            var intersectionCount = pointList.Count;

            // Fewer than two points give no segment. With points at heights 6, 4, 3 and 1, the
            // pairs passed to FindLayer are 6 to 4, 4 to 3 and 3 to 1.
            if (intersectionCount > 1)
            {
                object previous = null;

                for (var intersectIndex = 0; intersectIndex < intersectionCount; intersectIndex++)
                {
                    if (previous == null)
                    {
                        previous = pointList[intersectIndex];
                        continue;
                    }

                    // A point that matches previous in both coordinates is skipped without moving
                    // previous, so no zero-length segment reaches FindLayer.
                    if (!ComputeDoubles.IsNearEqual(pointList[intersectIndex].IntersectionPoint.X, ((LayerIntersectionPoint)previous).IntersectionPoint.X)
                        || !ComputeDoubles.IsNearEqual(pointList[intersectIndex].IntersectionPoint.Y, ((LayerIntersectionPoint)previous).IntersectionPoint.Y))
                    {
                        var current = pointList[intersectIndex];
                        FindLayer((LayerIntersectionPoint)previous, current);
                        previous = pointList[intersectIndex];
                    }
                }
            }
        }

        /// <summary>
        /// Clear the lists
        /// </summary>
        private void ClearLists()
        {
            // LayerList is cleared rather than replaced, so a reference obtained from it earlier
            // sees the new results.
            pointList.Clear();
            LayerList.Clear();
            intersectionSurfacesList.Clear();
        }

        /// <summary>
        /// Check if the headpoint is really on top of the endpoint
        /// </summary>
        /// <param name="aHeadPoint">The head point</param>
        /// <param name="aEndPoint">The end point</param>
        private void CheckTopToBottom(ref Point3D aHeadPoint, ref Point3D aEndPoint)
        {
            // Swaps only when ComputeDoubles judges the head lower than the end, so afterwards the
            // first point is at least as high as the second; equal heights are left unchanged.
            if (ComputeDoubles.IsLessThan(aHeadPoint.Z, aEndPoint.Z))
            {
                var tempPoint = aHeadPoint;
                aHeadPoint = aEndPoint;
                aEndPoint = tempPoint;
            }
        }

        /// <summary>
        /// Find the soil type at one part of the vertical and add it to the layerlist
        /// </summary>
        private void FindLayer(LayerIntersectionPoint aPoint1, LayerIntersectionPoint aPoint2)
        {
            // The midpoint stands for the whole segment, because consecutive points have no other
            // crossing of this surface between them. For example, a segment from height 6 to
            // height 4 is tested at height 5.
            var midPoint = new Point2D
                           {
                               X = (aPoint1.IntersectionPoint.X + aPoint2.IntersectionPoint.X) / 2,
                               Y = (aPoint1.IntersectionPoint.Y + aPoint2.IntersectionPoint.Y) / 2
                           };

            // Only aPoint1's surface is tested, and it is also aPoint2's surface because pointList
            // holds one surface at a time.
            var value = Routines2D.CheckIfPointIsInPolygon(aPoint1.SurfaceRefKey.GeometrySurface.OuterLoop.GetLocalPoint2DList(), midPoint.X, midPoint.Y);

            var startpoint = aPoint1.IntersectionPoint;
            var startPoint3D = new Point3D(startpoint.X, 0, startpoint.Y);
            var endpoint = aPoint2.IntersectionPoint;
            var endPoint3D = new Point3D(endpoint.X, 0, endpoint.Y);
            var soilProperties = aPoint1.SurfaceRefKey.Soil;

            var aquifer = aPoint1.SurfaceRefKey.IsAquifer;
            var interpolationModel = aPoint1.SurfaceRefKey.WaterpressureInterpolationModel;
            // A midpoint on the outer edge counts as inside, so a segment running along the
            // boundary is kept.
            if (value == PointInPolygon.InsidePolygon || value == PointInPolygon.OnPolygonEdge)
            {
                var intersectsInnerloop = false;
                foreach (var innerloop in aPoint1.SurfaceRefKey.GeometrySurface.InnerLoops)
                {
                    var innerLoopValue = Routines2D.CheckIfPointIsInPolygon(innerloop.GetLocalPoint2DList(), midPoint.X, midPoint.Y);

                    // An inner loop that contains the midpoint, or has it on its edge, excludes
                    // the segment as a hole.
                    if (innerLoopValue != PointInPolygon.OutsidePolygon)
                    {
                        intersectsInnerloop = true;
                    }
                }

                if (intersectsInnerloop != true)
                {
                    // The layer runs from the higher point to the lower one and takes its soil,
                    // aquifer flag and interpolation model from the surface.
                    var layer = new Layer(startPoint3D, endPoint3D, soilProperties)
                                {
                                    IsAquifer = aquifer,
                                    WaterpressureInterpolationModel = interpolationModel
                                };

                    AddLayerToList(layer);
                }
            }
        }

        /// <summary>
        /// Add the layer from the top soil layer to the soillayerlist
        /// </summary>
        /// <param name="aLayer"></param>
        private void AddLayerToList(Layer aLayer)
        {
            var listCount = LayerList.Count;
            var layerAddError = false;
            var startPoint = aLayer.StartPoint;
            var endPoint = aLayer.EndPoint;
            // Normalised so that StartPoint is the top. Assigning the points back goes through the
            // Layer setters and their publisher calls.
            CheckTopToBottom(ref startPoint, ref endPoint);
            aLayer.StartPoint = startPoint;
            aLayer.EndPoint = endPoint;

            if (listCount == 0)
            {
                LayerList.Add(aLayer);
            }
            else
            {
                for (var index = 0; index < listCount; index++)
                {
                    // The layer is inserted before the first one whose top is not above it, which
                    // keeps LayerList in descending order of top height. For example, tops 5 and 2
                    // plus a new top of 3 give 5, 3, 2, and an equal top goes before the existing
                    // layer.
                    if (ComputeDoubles.IsGreaterThanOrEqualTo(aLayer.StartPoint.Z, LayerList[index].StartPoint.Z))
                    {
                        LayerList.Insert(index, aLayer);
                        layerAddError = true;
                        break;
                    }
                }

                // layerAddError is true once the insertion has happened; otherwise the new layer
                // is the lowest and is appended.
                if (layerAddError == false)
                {
                    LayerList.Add(aLayer);
                }
            }
        }

        /// <summary>
        /// Add a point to the list depending on the Z value
        /// </summary>
        /// <param name="aPoint"></param>
        private void AddPointToList(LayerIntersectionPoint aPoint)
        {
            // The surface is registered before the duplicate check, so it counts as seen even if
            // this particular point is rejected.
            if (intersectionSurfacesList.Contains(aPoint.SurfaceRefKey) == false)
            {
                intersectionSurfacesList.Add(aPoint.SurfaceRefKey);
            }

            var intersectionCount = pointList.Count;
            var listPointError = false;

            if (intersectionCount > 0)
            {
                for (var intersectIndex = 0; intersectIndex < intersectionCount; intersectIndex++)
                {
                    // A point is dropped only when it matches an existing one in X, in Y and in
                    // surface; the same location from a different surface is kept.
                    if (ComputeDoubles.IsNearEqual(aPoint.IntersectionPoint.X, pointList[intersectIndex].IntersectionPoint.X))
                    {
                        if (ComputeDoubles.IsNearEqual(aPoint.IntersectionPoint.Y, pointList[intersectIndex].IntersectionPoint.Y))
                        {
                            if (aPoint.SurfaceRefKey == pointList[intersectIndex].SurfaceRefKey)
                            {
                                listPointError = true;
                                break;
                            }
                        }
                    }
                }

                if (listPointError != true)
                {
                    var listPointCompareError = false;
                    for (var listCompareIndex = 0; listCompareIndex < intersectionCount; listCompareIndex++)
                    {
                        // The point is inserted before the first point that is not higher, which
                        // keeps pointList in descending Y. For example, heights 6, 3 and 1 plus a
                        // new 4 give 6, 4, 3, 1, and an equal height goes first.
                        if (ComputeDoubles.IsGreaterThanOrEqualTo(aPoint.IntersectionPoint.Y, pointList[listCompareIndex].IntersectionPoint.Y))
                        {
                            pointList.Insert(listCompareIndex, aPoint);
                            listPointCompareError = true;
                            break;
                        }
                    }

                    // No lower or equal point was found, so the new one is the lowest and goes
                    // last.
                    if (listPointCompareError == false)
                    {
                        pointList.Add(aPoint);
                    }
                }
            }
            else
            {
                // The first point needs no ordering.
                pointList.Add(aPoint);
            }
        }

        /// <summary>
        /// If a surface is above another surface, it gives two contact points / surfaces,
        /// this function removes these layers, giving the bottom layer the correct length.
        /// </summary>
        private void DeleteDuplicateCurve()
        {
            // Removals are collected first and applied after the walk, so the indices and the
            // count stay valid during the loop.
            var layerToRemoveList = new List<Layer>();
            var layerListCount = LayerList.Count;
            object previous = null;

            for (var layerindex = 0; layerindex < layerListCount; layerindex++)
            {
                if (previous == null)
                {
                    previous = LayerList[layerindex];
                    continue;
                }

                var current = LayerList[layerindex];
                var castPrevious = (Layer)previous;

                // A layer whose top is no higher and whose bottom is no lower than the last kept
                // layer lies inside that layer's span and is marked. For example, after a layer
                // from 5 to 1, a layer from 3 to 2 is marked, while a later layer from 2 to 0 is
                // still compared with 5 to 1 and is kept.
                if (ComputeDoubles.IsGreaterThanOrEqualTo(castPrevious.StartPoint.Z, current.StartPoint.Z))
                {
                    if (ComputeDoubles.IsLessThanOrEqualTo(castPrevious.EndPoint.Z, current.EndPoint.Z))
                    {
                        layerToRemoveList.Add(LayerList[layerindex]);
                        continue;
                    }
                }
                // previous moves only to kept layers, so each layer is compared with the nearest
                // surviving layer above it.
                previous = LayerList[layerindex];
            }

            for (var layerRemoveIndex = 0; layerRemoveIndex < layerToRemoveList.Count; layerRemoveIndex++)
            {
                if (LayerList.Contains(layerToRemoveList[layerRemoveIndex]))
                {
                    LayerList.Remove(layerToRemoveList[layerRemoveIndex]);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// This struct links the intersectionpoints with the surface line
    /// </summary>
    public struct LayerIntersectionPoint
    {
        /// <summary>
        /// Pairs a crossing with the surface whose curve produced it; both values are fixed at
        /// construction.
        /// </summary>
        internal LayerIntersectionPoint(Point2D aIntersectionPoint, SoilLayer2D aSurfaceRefKey)
        {
            IntersectionPoint = aIntersectionPoint;
            SurfaceRefKey = aSurfaceRefKey;
        }

        internal Point2D IntersectionPoint { get; }

        internal SoilLayer2D SurfaceRefKey { get; }
    }

    #endregion
}
