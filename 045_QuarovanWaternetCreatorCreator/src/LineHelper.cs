using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.WaternetCreator.Creator
{
    /// <summary>Provides common calculations with points and lines.</summary>
    public static class LineHelper
    {
        ///<summary>Get the intersection point of two line segments.</summary>
        public static Point2D GetIntersectPoint(Line line1, Line line2)
        {
            // Direction vectors of both segments. Each segment runs from its begin point to its
            // end point.
            var vx1 = line1.EndPoint.X - line1.BeginPoint.X;
            var vz1 = line1.EndPoint.Z - line1.BeginPoint.Z;
            var vx2 = line2.EndPoint.X - line2.BeginPoint.X;
            var vz2 = line2.EndPoint.Z - line2.BeginPoint.Z;
            // The 2D cross product of the two directions. It is zero when the segments are
            // parallel or collinear, or when either segment has zero length. In those cases no
            // single intersection exists and NaN is returned.
            var d = vx1 * vz2 - vz1 * vx2;
            if (Math.Abs(d) > 0)
            {
                // Parameter along line1, where 0 is its begin point and 1 its end point. For line1
                // (0,0)-(2,0) and line2 (1,-1)-(1,1), d is 4 and z1 is 0.5, giving the point
                // (1,0).
                var z1 = (vx2 * (line1.BeginPoint.Z - line2.BeginPoint.Z) -
                          vz2 * (line1.BeginPoint.X - line2.BeginPoint.X)) / d;

                // Both parameters must lie in [0,1] so that the crossing falls within both
                // segments, not on their infinite extensions. A touching endpoint counts as an
                // intersection.
                if (z1 >= 0 && z1 <= 1)
                {
                    var z2 = (vx1 * (line1.BeginPoint.Z - line2.BeginPoint.Z) -
                              vz1 * (line1.BeginPoint.X - line2.BeginPoint.X)) / d;
                    if (z2 >= 0 && z2 <= 1)
                    {
                        return new Point2D(line1.BeginPoint.X + z1 * vx1, line1.BeginPoint.Z + z1 * vz1);
                    }
                }
            }

            // NaN coordinates mean "no intersection". Callers must test for NaN rather than for
            // null.
            return new Point2D(double.NaN, double.NaN);
        }

        /// <summary>
        /// Delete the second point out of the list of points if the two are coinciding.
        /// The error is set to a user defined accuracy 
        /// </summary>
        /// <param name="points">List of points</param>
        /// <param name="tolerance">error on distance</param>
        public static void DeleteCoincidingPoints(IList<Point2D> points, double tolerance)
        {
            List<int> toRemoveindex = new List<int>();
            // Every pair is compared. For each later point j, each earlier point k that coincides
            // with it is marked. So the first of two coinciding points is removed, not the second,
            // and a run of coinciding points keeps only its last member.
            for (int j = points.Count - 1; j > 0; j--)
            {
                for (int k = j - 1; k >= 0; k--)
                {
                    if (points[j].LocationEquals(points[k], tolerance) && !toRemoveindex.Contains(k))
                    {
                        toRemoveindex.Add(k);
                    }
                }
            }

            // Indices are removed from highest to lowest. This way removing one index does not
            // shift the positions of the indices still to be removed.
            toRemoveindex.Sort((a, b) => b.CompareTo(a));
            for (int l = 0; l < toRemoveindex.Count; l++)
            {
                points.RemoveAt(toRemoveindex[l]);
            }
        }

        /// <summary>
        /// Determines per layerproperty, which layers are connected via boundaries, and returns them in a list.
        /// </summary>
        /// <param name="soilProfile2D">SoilProfile<see cref="SoilProfile2D"/> to determine</param>
        /// <param name="validation">If set to <c>true</c> then isValid. Used to determine whether the layer list 
        /// should only contain the outerloop (true) or the outloop and inner loop (false)</param>
        /// <param name="layerProperty">The layer property to check. Either "Hydrostatic" or
        /// "Aquifer".</param>
        /// <returns>List of SoilLayers with connected boundaries</returns>
        public static List<SoilLayer2D> 
            CollectOuterloopCurvesOfAdjacentLayersWithCoincidingLayerProperty(
            SoilProfile2D soilProfile2D, bool validation, string layerProperty)
        {
            var layerList = new List<SoilLayer2D>();
            var totalOuterLoopList = new List<SoilLayer2D>();
            var removedSoilLayerIndex = new List<int>();

            // Copy the surfaces to a new layer, otherwise you are changing the contents of this object.
            if (layerProperty == "Hydrostatic")
            {
                // Each surface is copied before its curve lists are extended further on. This
                // keeps soilProfile2D itself unchanged. Any other layerProperty value yields an
                // empty list and an empty result.
                for (var i = 0; i < soilProfile2D.Surfaces.Count; i++)
                {
                    if (soilProfile2D.Surfaces[i].WaterpressureInterpolationModel ==
                        WaterpressureInterpolationModel.Hydrostatic)
                    {
                        var soilLayer = ObjectCopier.Copy(soilProfile2D.Surfaces[i]);
                        layerList.Add(soilLayer);
                    }
                }
            }

            if (layerProperty == "Aquifer")
            {
                for (var i = 0; i < soilProfile2D.Surfaces.Count; i++)
                {
                    if (soilProfile2D.Surfaces[i].IsAquifer)
                    {
                        var soilLayer = ObjectCopier.Copy(soilProfile2D.Surfaces[i]);
                        layerList.Add(soilLayer);
                    }
                }
            }

            // Layers are ordered by the lowest Z of their bottom surface, so grouping starts from
            // the deepest layer. A layer with no calc points makes Min throw.
            layerList.Sort((x, y) => x.GeometrySurface.DetermineBottomGeometrySurface().CalcPoints.Min().Z
                .CompareTo(y.GeometrySurface.DetermineBottomGeometrySurface().CalcPoints.Min().Z));
            var sharedSoilLayerIndex = 0;
            var startsearch = true;
            // The loop runs until every layer index has been assigned to a group. Each pass either
            // starts a new group at sharedSoilLayerIndex or skips that index if it is already
            // grouped.
            while (removedSoilLayerIndex.Count != layerList.Count)
            {
                // Get the first SoilLayer; Check if the SoilLayer is not found yet
                for (var i = 0; i < removedSoilLayerIndex.Count && startsearch; i++)
                {
                    if (sharedSoilLayerIndex == removedSoilLayerIndex[i])
                    {
                        startsearch = false;
                    }
                }

                if (startsearch)
                {
                    var firstsoilLayer = layerList[sharedSoilLayerIndex];
                    removedSoilLayerIndex.Add(sharedSoilLayerIndex);
                    // The outer i loop only repeats the scan over j. Repeating lets layers that
                    // touch a newly merged layer also be found on later passes. Index 0 is never
                    // tested by j, so it joins a group only as its starting layer.
                    for (var i = 1; i < layerList.Count && removedSoilLayerIndex.Count != layerList.Count; i++)
                    {
                        // Find the SoilLayers with a shared boundary
                        for (var j = 1; j < layerList.Count && removedSoilLayerIndex.Count != layerList.Count; j++)
                        {
                            var listIncreased = false;
                            for (var k = 0; k < removedSoilLayerIndex.Count && !listIncreased; k++)
                            {
                                if (j == removedSoilLayerIndex[k])
                                {
                                    listIncreased = true;
                                }
                            }

                            if (listIncreased)
                            {
                                listIncreased = false;
                                continue;
                            }

                            for (var k = 0; k < firstsoilLayer.GeometrySurface.OuterLoop.CurveList.Count; k++)
                            {
                                for (var l = 0; l < layerList[j].GeometrySurface.OuterLoop.CurveList.Count && !listIncreased; l++)
                                {
                                    // Adjacency is decided by a shared curve endpoint. Because
                                    // firstsoilLayer's curve list grows as layers merge, layers
                                    // connected through a chain also end up in the same group.
                                    if (DoCurvesShareAPoint(firstsoilLayer.GeometrySurface.OuterLoop.CurveList[k],
                                        layerList[j].GeometrySurface.OuterLoop.CurveList[l]))
                                    {
                                        removedSoilLayerIndex.Add(j);
                                        listIncreased = true;
                                    }
                                }
                            }

                            if (listIncreased)
                            {
                                // Curves of the adjacent layer are appended, so the first layer's
                                // outer loop collects the curves of the whole group. Shared curves
                                // then appear twice until RemoveEqualCurves runs.
                                firstsoilLayer.GeometrySurface.OuterLoop.CurveList.AddRange(
                                    layerList[j].GeometrySurface.OuterLoop.CurveList);
                                listIncreased = false;
                            }
                        }
                    }

                    // Duplicate curves are only removed when validation is false. Removing them
                    // drops the boundaries between merged layers.
                    if (!validation)
                    {
                        RemoveEqualCurves(firstsoilLayer.GeometrySurface);
                    }

                    totalOuterLoopList.Add(firstsoilLayer);
                    sharedSoilLayerIndex++;
                }
                else
                {
                    sharedSoilLayerIndex++;
                    startsearch = true;
                }
            }

            return totalOuterLoopList;
        }

        /// <summary>
        /// Returns whether the given curves are equal.
        /// </summary>
        /// <param name="curve1">First <see cref="GeometryCurve"/>, e.g. from a SoilLayer's outerLoop.</param>
        /// <param name="curve2">Second <see cref="GeometryCurve"/>, e.g. from a SoilLayer's outerLoop.</param>
        /// <returns>True if the two curves are equal, false if not.</returns>
        public static bool AreCurvesEqual(GeometryCurve curve1, GeometryCurve curve2)
        {
            if (curve1 != null && curve2 != null)
            {
                // Curves count as equal in either direction, so a head-to-end match in reverse
                // also counts.
                if ((curve1.HeadPoint.LocationEquals(curve2.HeadPoint) && curve1.EndPoint.LocationEquals(curve2.EndPoint)) ||
                    (curve1.HeadPoint.LocationEquals(curve2.EndPoint) && curve1.EndPoint.LocationEquals(curve2.HeadPoint)))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Returns whether <see cref="GeometryCurve">GeometryCurves</see> have a shared point.
        /// </summary>
        /// <param name="curve1">First GeometryCurve, e.g. from a SoilLayer's outerLoop.</param>
        /// <param name="curve2">Second GeometryCurve, e.g. from a SoilLayer's outerLoop.</param>
        /// <returns>True is the two <paramref name="curve1"/> and <paramref name="curve2"/> have at least one
        /// point in common. False if not</returns>
        public static bool DoCurvesShareAPoint(GeometryCurve curve1, GeometryCurve curve2)
        {
            if (curve1 != null && curve2 != null)
            {
                // True if any of the four endpoint pairings coincide. The test uses LocationEquals
                // with its default tolerance.
                if (curve1.HeadPoint.LocationEquals(curve2.HeadPoint) ||
                    curve1.HeadPoint.LocationEquals(curve2.EndPoint) ||
                    curve1.EndPoint.LocationEquals(curve2.HeadPoint) ||
                    curve1.EndPoint.LocationEquals(curve2.EndPoint))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes both curves of every equal pair, not just one of them. Internal boundaries
        /// shared by two layers vanish, and only the outer outline remains.
        /// </summary>
        private static void RemoveEqualCurves(GeometrySurface geometrySurface)
        {
            bool curveAlreadyRemoved = false;
            int i = 0;
            while (i < geometrySurface.OuterLoop.CurveList.Count - 1)
            {
                for (int j = i + 1; j < geometrySurface.OuterLoop.CurveList.Count; j++)
                {
                    if (AreCurvesEqual(geometrySurface.OuterLoop.CurveList[i], geometrySurface.OuterLoop.CurveList[j]))
                    {
                        geometrySurface.OuterLoop.CurveList[j] = null;
                        curveAlreadyRemoved = true;
                    }
                }

                // After a removal the list is compacted and index i is not advanced. The curve
                // that moved into position i is then checked as well.
                if (curveAlreadyRemoved)
                {
                    geometrySurface.OuterLoop.CurveList[i] = null;
                    geometrySurface.OuterLoop.CurveList.RemoveAll(item => item == null);
                    curveAlreadyRemoved = false;
                }
                else
                {
                    i++;
                }
            }
        }
    }
}
