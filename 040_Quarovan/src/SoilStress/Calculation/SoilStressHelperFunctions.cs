/*
 * Helpers that read soil and phreatic levels on the vertical at x for SoilProfileCalculation.
 * Phreatic queries first extend the line flat past its ends, so any x finds a level, and then list
 * every crossing at x. DeterminePhreaticLevelAtX reduces that list to one governing level. Soil
 * lookups can step a millimetre above or below z, so a point on a layer boundary resolves to one
 * side.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Calculation
{
    public static class SoilStressHelperFunctions
    {
        public static SoilProperties DetermineSoilProperties(double x, double z, LimitType limitType,
            SoilProfileCalculation soilProfileCalculation)
        {
            SoilProperties soilProperties = null;
            // Above and Below shift z by 0.001 to pick the soil on that side of a boundary; any
            // other limit type returns null.
            switch (limitType)
            {
                case LimitType.None:
                    soilProperties = soilProfileCalculation.GetSoil(x, z);
                    break;
                case LimitType.Above:
                    soilProperties = soilProfileCalculation.GetSoil(x, z + 0.001);
                    break;
                case LimitType.Below:
                    soilProperties = soilProfileCalculation.GetSoil(x, z - 0.001);
                    break;
            }

            return soilProperties;
        }

        public static List<double> DeterminePhreaticLevelsAtX(double x, GeometryPointString phreaticLine)
        {
            List<double> phreaticLevels = new List<double>();
            // A line with fewer than two points has nothing to intersect, so the result is an
            // empty list rather than null.
            if (phreaticLine == null || phreaticLine.CalcPoints.Count < 2)
            {
                return phreaticLevels;
            }

            phreaticLevels = ExtrapolatePhreaticLineIfNeeded(x, phreaticLine).GetAllZatXForLine(x, 0.000000001).ToList();
            
            return phreaticLevels;
        }

        public static double DeterminePhreaticLevelAtX(double x, WaterDefinitionOptions waterDefinition, GeometryPointString phreaticLine, double surfaceLevel)
        {
            // NaN means there is no usable water level. WaterNet takes the single z at x from
            // GetZatX and skips the crossing analysis below.
            if (phreaticLine == null || phreaticLine.CalcPoints.Count < 2 || waterDefinition == WaterDefinitionOptions.WaterNone)
            {
                return double.NaN;
            }

            if (waterDefinition == WaterDefinitionOptions.WaterNet)
            {
                return phreaticLine.GetZatX(x);
            }

            List<double> phreaticLevels = DeterminePhreaticLevelsAtX(x, phreaticLine);

            // order phreatic levels from top (highest first) to bottom
            phreaticLevels.Sort();
            phreaticLevels.Reverse();
            
            // delete inflection points
            phreaticLevels.RemoveAll(phreaticLevel => IsPointAnInflectionPoint(x, phreaticLevel, phreaticLine));

            // a highest phreatic line is expected, so we're looking for the highest during summation.
            var middleWaterLevelIndex = phreaticLevels.Count(phreaticLevel => ComputeDoubles.IsGreaterThanOrEqualTo(phreaticLevel, surfaceLevel, 0.000000001)) / 2;
            // Levels at or above the surface are counted in pairs, and the index skips whole
            // pairs. For levels 5, 3, 1 with surface 4, the count is 1, the index is 0 and the
            // result is 5. With surface 2, the count is 2, the index is 2 and the result is 1.
            return phreaticLevels[middleWaterLevelIndex*2];
        }

        public static void AddZValuesToVertexList(List<VerticalVertex> vertexList, double[] zValues, bool isFromWaterMesh = false)
        {
            // Each z becomes one vertex carrying the same IsMeshPoint flag, appended to the
            // existing list.
            vertexList.AddRange(zValues.Select(zValue => new VerticalVertex
            {
                ZCoordinate = zValue, IsMeshPoint = isFromWaterMesh
            }));
        }

        private static bool IsPointAnInflectionPoint(double xPoint, double zPoint,  GeometryPointString phreaticLine)
        {
            // Only an interior vertex within 1e-9 of (x, z) can qualify. It is true when both
            // neighbours lie strictly on the same side in x, meaning the line turns back there.
            var indexPoint = phreaticLine.CalcPoints.FindIndex(p => p.X.AlmostEquals(xPoint, 0.000000001) && p.Z.AlmostEquals(zPoint, 0.000000001));
            return indexPoint > 0 &&
                indexPoint < phreaticLine.CalcPoints.Count - 1 && 
                   (phreaticLine.CalcPoints[indexPoint - 1].X < xPoint && phreaticLine.CalcPoints[indexPoint + 1].X < xPoint
                  || phreaticLine.CalcPoints[indexPoint - 1].X > xPoint && phreaticLine.CalcPoints[indexPoint + 1].X> xPoint);
        }

        private static GeometryPointString ExtrapolatePhreaticLineIfNeeded(double x, GeometryPointString phreaticLine)
        {
            var clone = phreaticLine.Clone();
            // Points go into the clone one unit beyond x at the first or last z, and the clone is
            // re-sorted, so x outside the line's span still yields a level.
            if (ComputeDoubles.IsLessThan(x, clone.CalcPoints.First().X, 0.000000001))
            {
                clone.CalcPoints.Add(new Point2D(x-1, phreaticLine.CalcPoints.First().Z));
                clone.CalcPoints.Sort();
            }

            if (ComputeDoubles.IsLessThan(clone.CalcPoints.Last().X, x, 0.000000001))
            {
                clone.CalcPoints.Add(new Point2D(x+1, phreaticLine.CalcPoints.Last().Z));
                clone.CalcPoints.Sort();
            }
            
            return clone;
        }
    }
}
