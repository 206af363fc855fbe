/*
 * Finds the soil layers crossed by a vertical line at a given X through a set of 2D soil surfaces.
 * DetermineMaterials stores the X and the thin-layer option, then starts a run that clears all
 * lists. The run intersects every outer and inner loop curve of each surface with the vertical and
 * turns consecutive intersection points of that surface into layers. pointList holds the sorted
 * points of one surface at a time and is emptied after each surface, while LayerList collects the
 * layers of all surfaces sorted from the top down. A last pass drops layers lying within the Z
 * span of the layer above them.
 */
using System;
using System.Collections.Generic;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    public class LayerDetector
    {
        #region Member Variables

        /// <summary>
        /// Holds the surfaces that already produced an intersection point in this run.
        /// AddPointToList fills it, and a surface listed twice in soilSurfaces is processed only
        /// once.
        /// </summary>
        private readonly List<SoilLayer2D> intersectionSurfacesList = new List<SoilLayer2D>();
        /// <summary>
        /// Intersection points of the surface currently being processed, kept sorted by descending
        /// Z.
        /// </summary>
        private readonly List<LayerIntersectionPoint> pointList = new List<LayerIntersectionPoint>();
        private readonly IList<SoilLayer2D> soilSurfaces;
        private double verticalXCoordinate;
        /// <summary>
        /// When true, a single touching point and coinciding points still become layers, possibly
        /// of zero thickness.
        /// </summary>
        private bool addVeryThinLayers;

        #endregion Member Variables

        #region Public Properties

        public List<Layer> LayerList { get; } = new List<Layer>();

        #endregion Public Properties

        #region Constructor

        public LayerDetector(IList<SoilLayer2D> soilSurfaces)
        {
            this.soilSurfaces = soilSurfaces;
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Results are read from LayerList afterwards, and each call replaces the previous result.
        /// </summary>
        public void DetermineMaterials(double aVerticalXCoordinate, bool addVeryThinLayersInput = false)
        {
            verticalXCoordinate = aVerticalXCoordinate;
            addVeryThinLayers = addVeryThinLayersInput;

            StartDetection();
        }

        #endregion Public Methods

        #region Private & Protected Methods

        private void StartDetection()
        {
            ClearLists();

            GetIntersectionPointList();
            // Must run after all surfaces are processed, because it relies on LayerList being
            // complete and sorted.
            DeleteDuplicateCurve();
        }

        private void GetIntersectionPointList()
        {
            foreach (SoilLayer2D soilLayer2D in soilSurfaces)
            {
                if (!intersectionSurfacesList.Contains(soilLayer2D))
                {
                    foreach (GeometryCurve geometryCurve in soilLayer2D.GeometrySurface.OuterLoop.CurveList)
                    {
                        FindIntersections(geometryCurve.HeadPoint, geometryCurve.EndPoint, soilLayer2D);
                    }

                    if (soilLayer2D.GeometrySurface.InnerLoops.Count > 0)
                    {
                        foreach (GeometryLoop loop in soilLayer2D.GeometrySurface.InnerLoops)
                        {
                            foreach (GeometryCurve geometryCurve in loop.CurveList)
                            {
                                FindIntersections(geometryCurve.HeadPoint, geometryCurve.EndPoint, soilLayer2D);
                            }
                        }
                    }

                    // Layers are built for each surface before the next surface's points are
                    // collected, so a pair of points never spans two surfaces.
                    if (pointList.Count > 0)
                    {
                        GetLayerList();
                        pointList.Clear();
                    }
                }
            }
        }

        private void FindIntersections(Point2D aHeadpoint, Point2D aEndPoint, SoilLayer2D aSurfaceRefKey)
        {
            // The vertical is a segment from Z 999999999 to -999999999 at verticalXCoordinate;
            // curve parts beyond that Z range are not found.
            double maxZ = 999999999;
            double minZ = -999999999;

            var topPoint = new Point2D(verticalXCoordinate, maxZ);
            var bottomPoint = new Point2D(verticalXCoordinate, minZ);

            Point2D intersectionPoint;
            LineIntersection intersecting = Routines2D.DetermineIf2DLinesIntersectStrickly(
                topPoint.X, topPoint.Z,
                bottomPoint.X, bottomPoint.Z,
                aHeadpoint.X, aHeadpoint.Z,
                aEndPoint.X, aEndPoint.Z,
                out intersectionPoint);

            if (intersecting == LineIntersection.Intersects)
            {
                AddPointToList(new LayerIntersectionPoint(intersectionPoint, aSurfaceRefKey));
            }
            else if (intersecting == LineIntersection.None || intersecting == LineIntersection.Parallel)
            {
                if (
                    Routines2D.DoesPointExistInLine(topPoint.X, topPoint.Z, bottomPoint.X, bottomPoint.Z, aHeadpoint.X,
                                                    aHeadpoint.Z, 1e-06) &&
                    Routines2D.DoesPointExistInLine(topPoint.X, topPoint.Z, bottomPoint.X, bottomPoint.Z, aEndPoint.X,
                                                    aEndPoint.Z, 1e-06))
                {
                    AddPointToList(new LayerIntersectionPoint(aHeadpoint, aSurfaceRefKey));
                    AddPointToList(new LayerIntersectionPoint(aEndPoint, aSurfaceRefKey));
                }
            }
        }

        private void GetLayerList()
        {
            // A lone point, such as where the vertical only touches a corner, is doubled so that
            // it forms a pair and may give a zero-thickness layer.
            if (addVeryThinLayers && pointList.Count==1)
            {
                pointList.Add(pointList[0]);
            }

            int pointCount = pointList.Count;
            if (pointCount > 1)
            {
                object firstPointOrLayer = null;
                // Consecutive points are paired from the top down: sorted Z values 8, 5, 3 give
                // the pairs (8, 5) and (5, 3). Without the thin-layer option, a point within 0.001
                // of the current first point is skipped and the first point stays.
                for (int i = 0; i < pointCount; i++)
                {
                    if (firstPointOrLayer == null)
                    {
                        firstPointOrLayer = pointList[i];
                    }
                    else
                    {
                        bool isSamePoint;

                        if (addVeryThinLayers)
                        {
                            isSamePoint = false;
                        }
                        else
                        {
                            isSamePoint = pointList[i].IntersectionPoint.X.AlmostEquals(((LayerIntersectionPoint) firstPointOrLayer).IntersectionPoint.X, 0.001) &&
                                          pointList[i].IntersectionPoint.Z.AlmostEquals(((LayerIntersectionPoint) firstPointOrLayer).IntersectionPoint.Z, 0.001);
                        }

                        if (!isSamePoint)
                        {
                            var secondPoint = (LayerIntersectionPoint) pointList[i];
                            var firstPoint = (LayerIntersectionPoint) firstPointOrLayer;
                            FindLayer(firstPoint, secondPoint);
                            firstPointOrLayer = pointList[i];
                        }
                    }
                }
            }
        }

        private void ClearLists()
        {
            pointList.Clear();
            LayerList.Clear();
            intersectionSurfacesList.Clear();
        }

        private void CheckTopToBottom(ref Point2D aHeadPoint, ref Point2D aEndPoint)
        {
            if (aHeadPoint.Z.IsLessThan(aEndPoint.Z))
            {
                Point2D tempPoint = aHeadPoint;
                aHeadPoint = aEndPoint;
                aEndPoint = tempPoint;
            }
        }

        /// <summary>
        /// A layer is built between two points of one surface only when their midpoint lies inside
        /// or on the surface's outer loop and outside all its inner loops. Example: a U-shaped
        /// surface cut at Z 8, 5, 3 and 1, with a gap from 5 to 3, puts the midpoint at Z 4 outside
        /// the polygon. Only 8 to 5 and 3 to 1 then become layers.
        /// </summary>
        private void FindLayer(LayerIntersectionPoint aPoint1, LayerIntersectionPoint aPoint2)
        {
            var aPoint = new GeometryPoint
            {
                X = (aPoint1.IntersectionPoint.X + aPoint2.IntersectionPoint.X)/2,
                Z = (aPoint1.IntersectionPoint.Z + aPoint2.IntersectionPoint.Z)/2
            };

            PointInPolygon pointInPolygon = Routines2D.CheckIfPointIsInPolygon(aPoint1.Surface.GeometrySurface.OuterLoop,
                                                                               aPoint.X, aPoint.Z);
            Point2D startpoint = aPoint1.IntersectionPoint;
            Point2D endpoint = aPoint2.IntersectionPoint;
            Soil soil = aPoint1.Surface.Soil;
            bool isAquifer = aPoint1.Surface.IsAquifer;
            bool isNewInStage = aPoint1.Surface.NewInStage;

            if (pointInPolygon == PointInPolygon.InsidePolygon ||
                pointInPolygon == PointInPolygon.OnPolygonEdge)
            {
                bool pointOnInnerLoop = false;
                foreach (GeometryLoop innerLoops in aPoint1.Surface.GeometrySurface.InnerLoops)
                {
                    // Any result other than outside, including lying on the inner loop's edge,
                    // counts as being in a hole.
                    if (Routines2D.CheckIfPointIsInPolygon(innerLoops, aPoint.X, aPoint.Z) !=
                        PointInPolygon.OutsidePolygon)
                    {
                        pointOnInnerLoop = true;
                    }
                }

                if (!pointOnInnerLoop)
                {
                    var newLayer = new Layer(startpoint, endpoint, soil) { IsAquifer = isAquifer, NewInStage = isNewInStage };
                    AddLayerToList(newLayer);
                }
            }
        }

        /// <summary>
        /// The layer is oriented so that StartPoint is the upper point. It is then inserted before
        /// the first existing layer whose top is at or below its own top, keeping LayerList sorted
        /// by descending StartPoint.Z, and equal tops put the new layer first.
        /// </summary>
        private void AddLayerToList(Layer aLayer)
        {
            int count = LayerList.Count;
            bool isLayerAdded = false;
            var startpoint = aLayer.StartPoint;
            var endpoint = aLayer.EndPoint;
            CheckTopToBottom(ref startpoint, ref endpoint);
            aLayer.StartPoint = startpoint;
            aLayer.EndPoint = endpoint;

            if (count == 0)
            {
                LayerList.Add(aLayer);
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (aLayer.StartPoint.Z.IsGreaterThanOrEqualTo(LayerList[i].StartPoint.Z))
                    {
                        LayerList.Insert(i, aLayer);
                        isLayerAdded = true;
                        break;
                    }
                }

                if (!isLayerAdded)
                {
                    LayerList.Add(aLayer);
                }
            }
        }

        /// <summary>
        /// A point within 0.001 in X and Z of an existing point from the same surface is ignored,
        /// so a vertex shared by two curves of a surface is kept once. Otherwise the point goes
        /// before the first point whose Z is at or below its own. Example: Z values 8 and 3 with a
        /// new point at 5 give 8, 5, 3.
        /// </summary>
        private void AddPointToList(LayerIntersectionPoint aPoint)
        {
            if (!intersectionSurfacesList.Contains(aPoint.Surface))
            {
                intersectionSurfacesList.Add(aPoint.Surface);
            }

            int count = pointList.Count;
            bool isAdded = false;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    if (aPoint.IntersectionPoint.X.AlmostEquals(pointList[i].IntersectionPoint.X, 0.001))
                    {
                        if (aPoint.IntersectionPoint.Z.AlmostEquals(pointList[i].IntersectionPoint.Z, 0.001))
                        {
                            if (aPoint.Surface == pointList[i].Surface)
                            {
                                isAdded = true;
                                break;
                            }
                        }
                    }
                }

                if (!isAdded)
                {
                    bool isInserted = false;
                    for (int i = 0; i < count; i++)
                    {
                        if (aPoint.IntersectionPoint.Z.IsGreaterThanOrEqualTo(pointList[i].IntersectionPoint.Z))
                        {
                            pointList.Insert(i, aPoint);
                            isInserted = true;
                            break;
                        }
                    }

                    if (!isInserted)
                    {
                        pointList.Add(aPoint);
                    }
                }
            }
            else
            {
                pointList.Add(aPoint);
            }
        }

        /// <summary>
        /// The sorted layers are walked with the last kept layer as reference, and any layer whose
        /// span lies within it is marked. With the reference from 8 to 3, a layer from 6 to 4 is
        /// marked, while a layer from 5 to 1 reaches below 3 and becomes the new reference. Marked
        /// layers are removed after the walk so that the loop's indexes stay valid.
        /// </summary>
        private void DeleteDuplicateCurve()
        {
            var duplicateLayerList = new List<Layer>();
            int count = LayerList.Count;
            object prevLayer = null;
            for (int i = 0; i < count; i++)
            {
                if (prevLayer == null)
                {
                    prevLayer = LayerList[i];
                }
                else
                {
                    var currentLayer = (Layer) LayerList[i];
                    var prevLay = (Layer) prevLayer;
                    Layer duplLayer = currentLayer;

                    if (prevLay.StartPoint.Z.IsGreaterThanOrEqualTo(duplLayer.StartPoint.Z) &&
                        prevLay.EndPoint.Z.IsLessThanOrEqualTo(duplLayer.EndPoint.Z))
                    {
                        duplicateLayerList.Add(LayerList[i]);
                    }
                    else
                    {
                        prevLayer = LayerList[i];
                    }
                }
            }

            for (int i = 0; i < duplicateLayerList.Count; i++)
            {
                if (LayerList.Contains(duplicateLayerList[i]))
                {
                    LayerList.Remove(duplicateLayerList[i]);
                }
            }
        }

        #endregion Private & Protected Methods
    }
}
