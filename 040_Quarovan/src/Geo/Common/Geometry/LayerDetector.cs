/*
 * Finds which soil layers a vertical line at a given X crosses, producing a top-to-bottom list of
 * Layer segments carrying soil, aquifer and stage flags. DetermineMaterials stores the X and the
 * thin-layer flag, then rebuilds everything. The outer and inner loop curves of each SoilLayer2D
 * are intersected with a long vertical segment. The hits for that one surface are kept in
 * pointList sorted from high to low Z, and consecutive hits are paired into candidate layers. A
 * candidate is kept when its midpoint lies in the surface's outer loop and outside all inner
 * loops, and is inserted into LayerList by descending start Z. Layers lying within the Z span of
 * the preceding kept layer are then removed. LayerList is only meaningful after DetermineMaterials
 * and is replaced on the next call.
 */
using Quarovan.Geo.Common.Standard;
using System;
using System.Collections.Generic;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Detect the layers
    /// </summary>
    public class LayerDetector
    {
        /// <summary>
        /// The surfaces to scan, held as passed in and read on every detection run.
        /// </summary>
        private readonly IList<SoilLayer2D> soilSurfaces;
        /// <summary>
        /// The result list, kept sorted by descending StartPoint Z. It is exposed through LayerList
        /// and cleared at the start of every run.
        /// </summary>
        private readonly List<Layer> layerList = new List<Layer>();
        private double verticalXCoordinate;
        /// <summary>
        /// Surfaces that produced at least one intersection point in the current run. A surface
        /// already in here is skipped if it appears again in soilSurfaces.
        /// </summary>
        private readonly List<SoilLayer2D> intersectionSurfacesList = new List<SoilLayer2D>();
        /// <summary>
        /// Intersection points of the surface currently being processed, sorted by descending Z and
        /// emptied after each surface.
        /// </summary>
        private readonly List<LayerIntersectionPoint> pointList = new List<LayerIntersectionPoint>();
        /// <summary>
        /// When true, a single touching point yields a zero-thickness layer, and consecutive
        /// coinciding points are not skipped.
        /// </summary>
        private bool addVeryThinLayers;

        /// <summary>
        /// Gets the layer list.
        /// </summary>
        /// <value>
        /// The layer list.
        /// </value>
        public List<Layer> LayerList => layerList;

        /// <summary>
        /// Initializes a new instance of the <see cref="LayerDetector"/> class.
        /// </summary>
        /// <param name="soilSurfaces">The soil surfaces.</param>
        public LayerDetector(IList<SoilLayer2D> soilSurfaces)
        {
            this.soilSurfaces = soilSurfaces;
        }

        /// <summary>
        /// Determines the materials.
        /// </summary>
        /// <param name="aVerticalXCoordinate">A vertical x coordinate.</param>
        /// <param name="addVeryThinLayersInput">Flag which indicates whether very thin layers should be added to the list</param>
        public void DetermineMaterials(double aVerticalXCoordinate, bool addVeryThinLayersInput = false)
        {
            // Both values live in fields because the helper methods read them instead of taking
            // parameters, so they must be set before StartDetection.
            verticalXCoordinate = aVerticalXCoordinate;
            addVeryThinLayers = addVeryThinLayersInput;
            StartDetection();
        }

        /// <summary>
        /// Starts the detection.
        /// </summary>
        private void StartDetection()
        {
            // The order matters: the lists are cleared so results from a previous X do not mix in,
            // layers are built surface by surface, and only then are overlapping layers pruned
            // across all surfaces.
            ClearLists();
            GetIntersectionPointList();
            DeleteDuplicateCurve();
        }

        /// <summary>
        /// Gets the intersection point list.
        /// </summary>
        private void GetIntersectionPointList()
        {
            foreach (SoilLayer2D soilLayerX in soilSurfaces)
            {
                // intersectionSurfacesList is filled as points are added, so a surface listed
                // twice is processed only once if its first pass hit the line.
                if (!intersectionSurfacesList.Contains(soilLayerX))
                {
                    // Outer and inner loop curves feed the same pointList, so a hole adds its own
                    // crossings between the outer ones, and FindLayer later rejects the span
                    // inside the hole.
                    foreach (GeometryCurve curveX in soilLayerX.GeometrySurface.OuterLoop.CurveList)
                    {
                        FindIntersections(curveX.HeadPoint, curveX.EndPoint, soilLayerX);
                    }
                    if (soilLayerX.GeometrySurface.InnerLoops.Count > 0)
                    {
                        foreach (GeometryLoop innerLoopX in soilLayerX.GeometrySurface.InnerLoops)
                        {
                            foreach (GeometryCurve curveX in innerLoopX.CurveList)
                            {
                                FindIntersections(curveX.HeadPoint, curveX.EndPoint, soilLayerX);
                            }
                        }
                    }

                    // Layers are built from this surface's points alone, then pointList is emptied
                    // so the next surface starts fresh. A surface with no hits adds nothing.
                    if (pointList.Count > 0)
                    {
                        GetLayerList();
                        pointList.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Finds the intersections.
        /// </summary>
        /// <param name="aHeadpoint">A headpoint.</param>
        /// <param name="aEndPoint">A end point.</param>
        /// <param name="aSurfaceRefKey">A surface reference key.</param>
        private void FindIntersections(Point2D aHeadpoint, Point2D aEndPoint, SoilLayer2D aSurfaceRefKey)
        {
            // The search segment runs from Z 9.99999999e+08 to -9.99999999e+08 at the chosen X, so
            // it crosses any curve whose Z lies within that range.
            double lowestZCoordinate = 9.99999999e+08;
            double heighestZCoordinate = -9.99999999e+08;

            Point2D verticalLowestPoint = new Point2D(verticalXCoordinate, lowestZCoordinate);
            Point2D verticalHeighestPoint = new Point2D(verticalXCoordinate, heighestZCoordinate);
            Point2D intersectPoint;

            //Check if the vertical line segment intersects with the segment that is defined by vertices aHeadpoint and aEndPoint
            LineIntersection currentLayerLineIntersectionType = Routines2D.DetermineIf2DLinesIntersectStrickly(verticalLowestPoint.X, verticalLowestPoint.Z,
                                                                        verticalHeighestPoint.X, verticalHeighestPoint.Z, aHeadpoint.X, aHeadpoint.Z,
                                                                        aEndPoint.X, aEndPoint.Z, out intersectPoint);

            //Find the intersection between the curve and vertical search line.
            if (currentLayerLineIntersectionType == LineIntersection.Intersects)
            {
                // A proper crossing adds one point tagged with its surface.
                AddPointToList(new LayerIntersectionPoint(intersectPoint, aSurfaceRefKey));
            }
            else if (currentLayerLineIntersectionType == LineIntersection.Collinear || currentLayerLineIntersectionType == LineIntersection.Parallel)
            {
                // Both end points of the segment must lie on the vertical line
                if (Routines2D.DoesPointExistInLine(verticalLowestPoint.X, verticalLowestPoint.Z, verticalHeighestPoint.X, verticalHeighestPoint.Z, aHeadpoint.X, aHeadpoint.Z, 1e-6) == false
                    || Routines2D.DoesPointExistInLine(verticalLowestPoint.X, verticalLowestPoint.Z, verticalHeighestPoint.X, verticalHeighestPoint.Z, aEndPoint.X, aEndPoint.Z, 1e-6) == false)
                {
                    // A curve parallel or collinear with the search line counts only when both its
                    // end points lie on the line within 1e-6. A parallel curve at another X
                    // returns here.
                    return;
                }
                // Both end points of a curve lying on the search line are added, so the curve's Z
                // extent becomes a pair of candidate layer boundaries.
                AddPointToList(new LayerIntersectionPoint(aHeadpoint, aSurfaceRefKey));
                AddPointToList(new LayerIntersectionPoint(aEndPoint, aSurfaceRefKey));
            }
        }


        /// <summary>
        /// Gets the layer list.
        /// </summary>
        private void GetLayerList()
        {
            // With thin layers requested, a lone touching point is duplicated so that the pairing
            // loop below produces a layer whose start and end are equal.
            if (addVeryThinLayers && pointList.Count == 1)
            {
                pointList.Add(pointList[0]);
            }

            int pointListCount = pointList.Count;
            //Finding layers
            if (pointListCount > 1)
            {
                object vorigeWaarde = null;
                // vorigeWaarde is the last accepted point, and each later point forms a pair with
                // it. Example: points at Z 5, 3 and 1 give candidate layers 5–3 and 3–1, each
                // checked by FindLayer.
                for (int pt = 0; pt < pointListCount; pt++)
                {
                    if (vorigeWaarde == null)
                    {
                        vorigeWaarde = pointList[pt];
                    }
                    else
                    {
                        var isFirstPoint = false;
                        if (!addVeryThinLayers)
                        {
                            // Without thin layers, a point within 1e-3 of the previous one in both
                            // X and Z is skipped and the previous point stays as the pair start,
                            // so no zero-thickness layer is formed.
                            isFirstPoint = pointList[pt].IntersectionPoint.X.AlmostEquals(((LayerIntersectionPoint)vorigeWaarde).IntersectionPoint.X, 1e-3) &&
                                                  pointList[pt].IntersectionPoint.Z.AlmostEquals(((LayerIntersectionPoint)vorigeWaarde).IntersectionPoint.Z, 1e-3);
                        }

                        if (!isFirstPoint)
                        {
                            LayerIntersectionPoint beginPoint = (LayerIntersectionPoint)vorigeWaarde;
                            object waarde = pointList[pt];
                            LayerIntersectionPoint endPoint = (LayerIntersectionPoint)waarde;
                            FindLayer(beginPoint, endPoint);
                            vorigeWaarde = pointList[pt];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the lists.
        /// </summary>
        private void ClearLists()
        {
            pointList.Clear();
            layerList.Clear();
            intersectionSurfacesList.Clear();
        }

        /// <summary>
        /// Checks from top to bottom.
        /// </summary>
        /// <param name="aHeadPoint">A head point.</param>
        /// <param name="aEndPoint">A end point.</param>
        private void CheckTopToBottom(ref Point2D aHeadPoint, ref Point2D aEndPoint)
        {
            // If the head point is lower than the end point (tolerance 1e-3), the two are swapped
            // so the first is always the upper end. Example: (4, 1) and (4, 6) become start (4, 6)
            // and end (4, 1).
            if (ComputeDoubles.IsLessThan(aHeadPoint.Z, aEndPoint.Z, 1e-3))
            {
                Point2D tempPoint = aHeadPoint;
                aHeadPoint = aEndPoint;
                aEndPoint = tempPoint;
            }
        }

        /// <summary>
        /// Finds the layer.
        /// </summary>
        /// <param name="aPoint1">A point1.</param>
        /// <param name="aPoint2">A point2.</param>
        private void FindLayer(LayerIntersectionPoint aPoint1, LayerIntersectionPoint aPoint2)
        {
            // The midpoint between the two hits decides whether the span is material. Between two
            // crossings of a concave or holed surface, the span can lie outside the surface.
            GeometryPoint mPoint = new GeometryPoint { X = (aPoint1.IntersectionPoint.X + aPoint2.IntersectionPoint.X) / 2, Z = (aPoint1.IntersectionPoint.Z + aPoint2.IntersectionPoint.Z) / 2 };
            var isInOuterLoop = Routines2D.CheckIfPointIsInPolygon(aPoint1.Surface.GeometrySurface.OuterLoop, mPoint.X, mPoint.Z);

            Point2D startPoint = aPoint1.IntersectionPoint;
            Point2D endPoint = aPoint2.IntersectionPoint;
            // The soil and flags come from aPoint1's surface. Both points share that surface
            // because pointList holds one surface at a time.
            Soil soil = aPoint1.Surface.Soil;
            bool isAquifer = aPoint1.Surface.IsAquifer;
            bool isNewInStage = aPoint1.Surface.NewInStage;
            // A midpoint on the outer boundary counts as inside.
            if (isInOuterLoop == PointInPolygon.InsidePolygon || isInOuterLoop == PointInPolygon.OnPolygonEdge)
            {
                var isInInnerLoop = false;
                foreach (GeometryLoop innerLoop in aPoint1.Surface.GeometrySurface.InnerLoops)
                {
                    // A midpoint inside or on the edge of any inner loop means the span lies in a
                    // hole, so no layer is made.
                    if (Routines2D.CheckIfPointIsInPolygon(innerLoop, mPoint.X, mPoint.Z) != PointInPolygon.OutsidePolygon)
                    {
                        isInInnerLoop = true;
                    }
                }

                if (!isInInnerLoop)
                {
                    var curveLayer = new Layer(startPoint, endPoint, soil)
                    {
                        IsAquifer = isAquifer,
                        NewInStage = isNewInStage
                    };
                    AddLayerToList(curveLayer);
                }
            }
        }

        /// <summary>
        /// Adds the layer to list.
        /// </summary>
        /// <param name="aLayer">A layer.</param>
        private void AddLayerToList(Layer aLayer)
        {
            int layerCount = layerList.Count;
            var layerAdded = false;
            Point2D beginPoint = aLayer.StartPoint;
            Point2D endPoint = aLayer.EndPoint;
            // The orientation is normalized before insertion because the sort key is StartPoint Z.
            CheckTopToBottom(ref beginPoint, ref endPoint);
            aLayer.StartPoint = beginPoint;
            aLayer.EndPoint = endPoint;
            if (layerCount == 0)
            {
                layerList.Add(aLayer);
            }
            else
            {
                for (int layer = 0; layer < layerCount; layer++)
                {
                    // The layer is inserted before the first layer whose start Z is not above its
                    // own, which keeps descending order. Example: with starts 5 and 2, a new start
                    // of 3 fails against 5, passes against 2, and goes to index 1, giving 5, 3, 2.
                    // On an equal Z, the new layer goes first.
                    if (ComputeDoubles.IsGreaterThanOrEqualTo(aLayer.StartPoint.Z, layerList[layer].StartPoint.Z, 1e-3))
                    {
                        layerList.Insert(layer, aLayer);
                        layerAdded = true;
                        break;
                    }
                }
                // A layer below all existing ones is appended at the bottom.
                if (!layerAdded)
                {
                    layerList.Add(aLayer);
                }
            }
        }

        /// <summary>
        /// Adds the point to list.
        /// </summary>
        /// <param name="aPoint">A point.</param>
        private void AddPointToList(LayerIntersectionPoint aPoint)
        {
            // The surface is recorded even when the point turns out to be a duplicate, which marks
            // it as processed for GetIntersectionPointList.
            if (!intersectionSurfacesList.Contains(aPoint.Surface))
            {
                intersectionSurfacesList.Add(aPoint.Surface);
            }

            int pointMaxValue = pointList.Count;
            var pointAdded = false;
            if (pointMaxValue > 0)
            {
                for (int painted = 0; painted < pointMaxValue; painted++)
                {
                    // A point within 1e-3 in X and Z of an existing point from the same surface is
                    // dropped, for example the shared end point of two adjacent curves. A point at
                    // the same place from another surface is still kept.
                    if (aPoint.IntersectionPoint.X.AlmostEquals(pointList[painted].IntersectionPoint.X, 1e-3))
                    {
                        if (aPoint.IntersectionPoint.Z.AlmostEquals(pointList[painted].IntersectionPoint.Z, 1e-3))
                        {
                            if (aPoint.Surface == pointList[painted].Surface)
                            {
                                pointAdded = true;
                                break;
                            }
                        }
                    }
                }
                if (!pointAdded)
                {
                    var geometryPointAdded = false;
                    for (int geometryPoint = 0; geometryPoint < pointMaxValue; geometryPoint++)
                    {
                        // Otherwise the point is inserted before the first point whose Z is not
                        // above its own, which keeps pointList in descending Z. On an equal Z, the
                        // new point goes first.
                        if (ComputeDoubles.IsGreaterThanOrEqualTo(aPoint.IntersectionPoint.Z, pointList[geometryPoint].IntersectionPoint.Z, 1e-3))
                        {
                            pointList.Insert(geometryPoint, aPoint);
                            geometryPointAdded = true;
                            break;
                        }
                    }
                    if (!geometryPointAdded)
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
        /// Deletes the duplicate curve.
        /// </summary>
        private void DeleteDuplicateCurve()
        {
            // Deletions are collected first and applied afterwards, so the index loop over
            // LayerList is not disturbed.
            var delLayerList = new List<Layer>();
            int layerListCount = LayerList.Count;
            object vorigeWaarde = null;
            for (int layerX = 0; layerX < layerListCount; layerX++)
            {
                if (vorigeWaarde == null)
                {
                    vorigeWaarde = LayerList[layerX];
                }
                else
                {
                    Layer vorigeLayerX = LayerList[layerX];
                    Layer layerY = (Layer)vorigeWaarde;
                    Layer currentLayer = vorigeLayerX;
                    // A layer is removed when the last kept layer starts at or above it and ends
                    // at or below it (tolerance 1e-3), that is, when it lies within that layer's Z
                    // span. Example: with kept layer 5–2 and next layer 4–3, 5 ≥ 4 and 2 ≤ 3, so
                    // 4–3 is removed.
                    if (ComputeDoubles.IsGreaterThanOrEqualTo(layerY.StartPoint.Z, currentLayer.StartPoint.Z, 1e-3) &&
                        ComputeDoubles.IsLessThanOrEqualTo(layerY.EndPoint.Z, currentLayer.EndPoint.Z, 1e-3))
                    {
                        delLayerList.Add(LayerList[layerX]);
                    }
                    else
                    {
                        // Only a layer that is not removed becomes the reference for the next
                        // comparison.
                        vorigeWaarde = LayerList[layerX];
                    }
                }
            }
            for (int layerY = 0; layerY < delLayerList.Count; layerY++)
            {
                LayerList.Remove(delLayerList[layerY]);
            }
        }
    }
}
