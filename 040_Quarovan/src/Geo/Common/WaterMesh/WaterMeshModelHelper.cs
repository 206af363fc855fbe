/*
 * Finds the Z levels where a vertical line at x crosses the edges of the mesh triangles and
 * returns them highest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.WaterMesh
{
    public static class WaterMeshModelHelper
    {
        public static List<double> DetermineIntersectionLevels(double x, List<WaterMeshElement> meshElements)
        {
            var intersectionLevels = new List<double>();

            foreach (var element in meshElements)
            {
                // An edge shared by adjacent elements is visited once for each element, so the
                // same level can be produced more than once.
                var meshLines = new List<(WaterMeshPoint point1, WaterMeshPoint point2)>()
                {
                    (element.Node1, element.Node2),
                    (element.Node2, element.Node3),
                    (element.Node3, element.Node1)
                };

                foreach (var line in meshLines)
                {
                    var point1 = line.point1;
                    var point2 = line.point2;

                    // Accepts the edge when x lies within its X range in either direction,
                    // compared with the 1e-6 tolerance argument.
                    if (ComputeDoubles.IsLessThanOrEqualTo(point1.X, x, 1e-6) && ComputeDoubles.IsGreaterThanOrEqualTo(point2.X, x, 1e-6) ||
                        ComputeDoubles.IsGreaterThanOrEqualTo(point1.X, x, 1e-6) && ComputeDoubles.IsLessThanOrEqualTo(point2.X, x, 1e-6))
                    {
                        // Line crosses x location
                        if (Math.Abs(point1.X - point2.X) > 1e-6)
                        {
                            // Line does not lie along the target x location
                            var position = (x - point1.X) / (point2.X - point1.X);
                            // Position runs from 0 at point1 to 1 at point2; an edge from X 2 to X
                            // 6 with x = 3 gives 0.25. Vertical edges are skipped above because
                            // their zero X span would divide by zero here.
                            var level = GeneralMathRoutines.LinearInterpolate(point1.Z, point2.Z, position);
                            intersectionLevels.Add(level);
                        }
                    }
                }
            }

            // Sort then Reverse gives descending order. Distinct keeps the first of each value, so
            // that order survives, but it drops only exactly equal values.
            intersectionLevels.Sort();
            intersectionLevels.Reverse();
            return intersectionLevels.Distinct().ToList();
        }
    }
}
