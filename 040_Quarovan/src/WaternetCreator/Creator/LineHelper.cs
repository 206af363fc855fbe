/*
 * Static geometry helpers that work on points, straight line segments and the outer-loop curves of
 * 2D soil layers. GetIntersectPoint and DeleteCoincidingPoints each work alone. The layer-merging
 * method first selects copies of layers by a property. It then groups those whose outer-loop
 * curves touch, using DoCurvesShareAPoint, and appends each group's curves to the group's first
 * layer. Unless validating, it then calls RemoveEqualCurves, which uses AreCurvesEqual to strip
 * curves that appear more than once, so the curve lists of the returned layers are changed in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.WaternetCreator.Creator
{
    public static class LineHelper
    {
        #region Methods: Public

        /// <summary>
        /// Gets the intersect point (NaN, NaN) if no point.
        /// </summary>
        /// <param name="line1">The line1.</param>
        /// <param name="line2">The line2.</param>
        /// <returns>The intersect point.</returns>
        public static Point2D GetIntersectPoint(Line line1, Line line2)
        {
            // a and b are line1's X and Z extents, and c and d are line2's; denominator is their
            // 2D cross product, which is zero when the lines are parallel or either line has zero
            // length.
            double a = line1.EndPoint.X - line1.BeginPoint.X;
            double b = line1.EndPoint.Z - line1.BeginPoint.Z;
            double c = line2.EndPoint.X - line2.BeginPoint.X;
            double d = line2.EndPoint.Z - line2.BeginPoint.Z;
            double denominator = (a * d) - (b * c);

            // This is an exact test with no tolerance, so parallel and collinear segments, even
            // overlapping ones, fall through to the NaN result.
            if(Math.Abs(denominator) > 0.0)
            {
                // With line1 = Begin1 + s*(a,b) and line2 = Begin2 + t*(c,d), Cramer's rule gives
                // s, the position along line1 where the infinite lines meet; s in [0, 1] puts that
                // point on segment 1, end points included.
                double s = ((c * (line1.BeginPoint.Z - line2.BeginPoint.Z)) - (d * (line1.BeginPoint.X - line2.BeginPoint.X))) / denominator;

                if(s >= 0.0 && s <= 1.0)
                {
                    // t is the matching position along line2, so both parameters in [0, 1] mean
                    // the segments themselves cross.
                    double t = (a * (line1.BeginPoint.Z - line2.BeginPoint.Z) - b * (line1.BeginPoint.X - line2.BeginPoint.X)) / denominator;

                    if(t >= 0.0 && t <= 1.0)
                    {
                        // Example: line1 (0,0)-(2,2) and line2 (0,2)-(2,0) give a=2, b=2, c=2,
                        // d=-2 and denominator -8, so s = t = 0.5 and the point is (1,1).
                        return new Point2D(line1.BeginPoint.X + (s * a), line1.BeginPoint.Z + (s * b));
                    }
                }
            }

            // Callers have to test for NaN, since any comparison with NaN is false.
            return new Point2D(double.NaN, double.NaN);
        }

        /// <summary>
        /// Deletes the coinciding points.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <param name="tolerance">The tolerance.</param>
        public static void DeleteCoincidingPoints(IList<Point2D> points, double tolerance)
        {
            List<int> indexToRemove = new List<int>();

            // Marks the lower index j of every pair that coincides within tolerance, so each
            // cluster keeps only its last point; for [P, Q, P'] with P near P', index 0 is marked
            // and [Q, P'] remains.
            for (int i = points.Count - 1; i > 0; i--)
            {
                for (int j = i - 1; j >= 0; j--)
                {
                    if (points[i].LocationEquals(points[j], tolerance))
                    {
                        indexToRemove.Add(j);
                    }
                }
            }

            // Several later points can mark the same index, so duplicates are dropped; removing
            // from the highest index down keeps the lower indices still to be removed valid after
            // RemoveAt shifts the list.
            indexToRemove = indexToRemove.Distinct().OrderByDescending(index => index).ToList();

            for (int i = 0; i < indexToRemove.Count; i++)
            {
                points.RemoveAt(indexToRemove[i]);
            }
        }

        /// <summary>
        /// Returns one layer per group of layers linked, directly or through other members, by
        /// outer-loop curves that share an end point. Only layers matching layerProperty take part
        /// ("Hydrostatic" interpolation model or IsAquifer), and any other string gives an empty
        /// list.
        /// </summary>
        public static List<SoilLayer2D> CollectOuterloopCurvesOfAdjacentLayersWithCoincidingLayerProperty(SoilProfile2D soilProfile2D, bool validation, string layerProperty)
        {
            List<SoilLayer2D> layerHelperList = new List<SoilLayer2D>();
            List<SoilLayer2D> resultList = new List<SoilLayer2D>();
            // Holds indices of layerHelperList already taken, either as a group start or as a
            // merged member; the while loop ends once it holds every index.
            List<int> indexOfLayersToBeRemoved = new List<int>();
            // mergeFound serves both as the already-taken flag of the skip check and as the
            // shares-a-point flag of the adjacency test, and it is reset after each use.
            bool mergeFound = false;

            int layerIndex = 0;
            bool iterationNeeded = true;

            if (layerProperty == "Hydrostatic")
            {
                for (int i = 0; i < soilProfile2D.Surfaces.Count; i++)
                {
                    if (soilProfile2D.Surfaces[i].WaterpressureInterpolationModel == WaterpressureInterpolationModel.Hydrostatic)
                    {
                        // The copies, not the profile's own layers, are the objects whose curve
                        // lists are extended below.
                        SoilLayer2D copiedLayer = ObjectCopier.Copy(soilProfile2D.Surfaces[i]);
                        layerHelperList.Add(copiedLayer);
                    }

                }
            }

            if (layerProperty == "Aquifer")
            {
                for (int i = 0; i < soilProfile2D.Surfaces.Count; i++)
                {
                    if (soilProfile2D.Surfaces[i].IsAquifer == true)
                    {
                        SoilLayer2D copiedLayer = ObjectCopier.Copy(soilProfile2D.Surfaces[i]);
                        layerHelperList.Add(copiedLayer);
                    }

                }
            }


            // Orders candidates by the Z of the minimum calc point of each layer's bottom geometry
            // surface, which sets the order in which group starts are taken.
            layerHelperList.Sort((x, y) => x.GeometrySurface.DetermineBottomGeometrySurface().CalcPoints.Min().Z.CompareTo(y.GeometrySurface.DetermineBottomGeometrySurface().CalcPoints.Min().Z));

            // Each pass either starts a group at layerIndex or skips an index already taken, so
            // layerIndex walks forward once and every index is taken before it passes the end.
            while (indexOfLayersToBeRemoved.Count != layerHelperList.Count)
            {
                for (int i =0; i <indexOfLayersToBeRemoved.Count & iterationNeeded; i++)
                {
                    if (layerIndex == indexOfLayersToBeRemoved[i])
                    {
                        iterationNeeded = false;
                    }
                }

                if (iterationNeeded)
                {
                    SoilLayer2D layerUnderTest = layerHelperList[layerIndex];
                    indexOfLayersToBeRemoved.Add(layerIndex);

                    //start at 1 because you start with layerindex 0 as layer under test
                    for (int i = 1; i< layerHelperList.Count && indexOfLayersToBeRemoved.Count != layerHelperList.Count; i++)
                    {
                        // The outer counter i is unused in the body. It repeats this scan up to
                        // Count - 1 times because each merge extends layerUnderTest's curves, so a
                        // layer touching only a newly merged layer is found on a later pass.
                        for (int j = 1; j< layerHelperList.Count && indexOfLayersToBeRemoved.Count != layerHelperList.Count; j++)
                        {
                            int k = 0;
                            // Sets mergeFound when j is already taken by this or an earlier group.
                            for ( ; k < indexOfLayersToBeRemoved.Count && !mergeFound; k++)
                            {
                                if(j == indexOfLayersToBeRemoved[k])
                                {
                                    mergeFound = true;
                                }
                            }

                            if (mergeFound) //if layers are already added to indexOfLayersToBeRemoved skip this iteration of the loop
                            {
                                mergeFound = false;
                                continue;
                            }

                            k = 0;
                            //temporarily add layers when merge is found
                            for ( ; k < layerUnderTest.GeometrySurface.OuterLoop.CurveList.Count; k++)
                            {
                                // Once a shared point is found, mergeFound stops this inner loop
                                // for the remaining k, so j is added only once.
                                for (int z = 0; z < layerHelperList[j].GeometrySurface.OuterLoop.CurveList.Count && !mergeFound; z++)
                                {
                                    if (DoCurvesShareAPoint(layerUnderTest.GeometrySurface.OuterLoop.CurveList[k],layerHelperList[j].GeometrySurface.OuterLoop.CurveList[z]))
                                    {
                                        indexOfLayersToBeRemoved.Add(j);
                                        mergeFound = true;
                                    }
                                }
                            }

                            if (mergeFound)
                            {
                                // Appends all of layer j's curves, shared boundaries included, so
                                // later passes also test adjacency against them.
                                layerUnderTest.GeometrySurface.OuterLoop.CurveList.AddRange(layerHelperList[j].GeometrySurface.OuterLoop.CurveList);
                                mergeFound = false;
                            }

                        }
                    }

                    // Without validation, curves present twice (the shared boundaries of merged
                    // layers) are removed so that only the group's outline remains.
                    if (!validation)
                    {
                        RemoveEqualCurves(layerUnderTest.GeometrySurface);
                    }

                    resultList.Add(layerUnderTest);

                    layerIndex += 1;

                } //if iteration is not needed because layer index is already added to the list of layer indexes to remove
                else
                {
                    layerIndex++;
                    iterationNeeded = true;
                }
            }


            return resultList;
        }

        /// <summary>
        /// Evaluates whether curve 1 and/or curve 2 are null, if so the function will return false;
        /// Evaluates if curve 1 is equal to curve 2, if so the function will return true;
        /// </summary>
        public static bool AreCurvesEqual(GeometryCurve curve1, GeometryCurve curve2)
        {
            if (curve1 != null && curve2 != null)
            {
                // Curves match when both end points coincide in either direction, using
                // LocationEquals without a tolerance argument.
                if ((curve1.HeadPoint.LocationEquals(curve2.HeadPoint) && curve1.EndPoint.LocationEquals(curve2.EndPoint)) ||
                       (curve1.HeadPoint.LocationEquals(curve2.EndPoint) && curve1.EndPoint.LocationEquals(curve2.HeadPoint)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Evaluates whether curve 1 share a point with curve 2, returns true if this is the case
        /// </summary>
        public static bool DoCurvesShareAPoint(GeometryCurve curve1, GeometryCurve curve2)
        {
            if (curve1 != null && curve2 != null)
            {
                // Any one of the four end-point pairings is enough, so curves meeting only at a
                // corner count as sharing a point.
                if ((curve1.HeadPoint.LocationEquals(curve2.HeadPoint) || (curve1.HeadPoint.LocationEquals(curve2.EndPoint) ||
                       (curve1.EndPoint.LocationEquals(curve2.HeadPoint) || curve1.EndPoint.LocationEquals(curve2.EndPoint)))))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Removes every curve that occurs more than once in the outer loop, all its copies
        /// included, rather than keeping one of them.
        /// </summary>
        private static void RemoveEqualCurves(GeometrySurface geometrySurface)
        {
            bool equalCurveFound = false;

            for (int i = 0; i < geometrySurface.OuterLoop.CurveList.Count - 1; /* handled in code*/ )
            {
                for (int j = i + 1; j < geometrySurface.OuterLoop.CurveList.Count; j++)
                {
                    // If we find the other point with the same coordinates
                    if (AreCurvesEqual(geometrySurface.OuterLoop.CurveList[i], geometrySurface.OuterLoop.CurveList[j]))
                    {
                        // Then we set the second one to null, so this can be removed from the list later.
                        geometrySurface.OuterLoop.CurveList[j] = null;
                        equalCurveFound = true;
                    }
                }

                // When curve i had a match, it is nulled too and all nulls are dropped, so a new
                // curve moves into slot i and i stays; for example [A, B, A'] with A equal to A'
                // becomes [B], and the loop ends because i = 0 is not below Count - 1 = 0.
                if (equalCurveFound)
                {
                    geometrySurface.OuterLoop.CurveList[i] = null;
                    geometrySurface.OuterLoop.CurveList.RemoveAll(item => item == null); // Faster not to call RemoveAt
                    equalCurveFound = false;
                }
                else
                {
                    i++;
                }
            }
        }

        #endregion
    }
}
