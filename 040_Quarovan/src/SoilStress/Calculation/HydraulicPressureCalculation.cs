/*
 * Computes pore water pressure at points of a soil cross-section from a waternet, which is made of
 * a phreatic line, waternet lines and their head lines. On the first GetPorePressure call an
 * interpolation grid is built. GetHorizontalVertexes supplies the column x positions,
 * GetVerticalVertexes the z positions in a column, and GetDataValue the exact pressure at a node.
 * CalculatePorePressureBasedOnWaternet derives that exact pressure from the head lines bracketing
 * the point. Later queries read the grid and clamp the result to zero. Waternet, SurfaceLine and
 * Bottom must be set before the first query, because neither the grid nor the per-x waterline
 * cache is rebuilt afterwards.
 */
namespace Quarovan.SoilStress.Calculation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Quarovan.Geo.Common.Geometry;
    using Quarovan.Geo.Common.Standard;
    using IntersectWaterLine = Quarovan.Geo.Common.Geometry.Waternet.IntersectWaterLine;

    public class HydraulicPressureCalculation
    {
        /// <summary>
        /// Slot of the pore pressure in the value array built by GetDataValue and read back from
        /// the grid.
        /// </summary>
        private const int porePressureIndex = 0;
        /// <summary>
        /// Used as the tolerance on x positions when merging column positions and line crossings.
        /// </summary>
        private const double verticalAccuracy = 1e-6;
        /// <summary>
        /// Used as the tolerance on z values when merging vertices within one column.
        /// </summary>
        private const double horizontalAccuracy = 1e-9;

        private readonly InterpolationGrid interpolationGrid = new InterpolationGrid();
        /// <summary>
        /// Caches the sorted waterline entries per exact x value, so 1.0 and 1.0000001 get separate
        /// entries.
        /// </summary>
        private readonly Dictionary<double, List<IntersectWaterLine>> waternetLineDictionary = new Dictionary<double, List<IntersectWaterLine>>();
        /// <summary>
        /// Set before Initialize runs, so the grid is built at most once per instance.
        /// </summary>
        private bool initialized;

        public WaterDefinitionOptions WaterDefinition { get; set; }

        public Waternet Waternet { get; set; } = new Waternet();

        public double Bottom { get; set; }

        public GeometryPointString SurfaceLine { get; set; } = new GeometryPointString();

        public double GetPorePressure(double x, double z)
        {
            // Only the waternet definition yields a pressure; any other option gives 0.
            if (WaterDefinition == WaterDefinitionOptions.WaterNet)
            {
                return GetPorePressureFromWaternet(x, z);
            }

            return 0.0;
        }

        /// <summary>
        /// Returns the node z positions of column x from top to bottom: the surface level, the
        /// waternet line crossings, the phreatic line crossings and then Bottom.
        /// </summary>
        public double[] GetVerticalVertexes(double x)
        {
            List<double> result = new List<double>();
            if (SurfaceLine != null)
            {
                double surfaceZ = SurfaceLine.GetZatX(x);
                if (!Contains(surfaceZ, result, horizontalAccuracy))
                {
                    result.Add(surfaceZ);
                }
            }

            if (Waternet != null)
            {
                // These are merged among themselves but are not checked against the surface level
                // already in the list.
                result.AddRange(GetWaterLineIntersectionsWithX(x));

                if (Waternet.PhreaticLine != null)
                {
                    foreach (double zCoordinate in Waternet.PhreaticLine.GetAllZatXForLine(x, 1E-3))
                    {
                        if (!Contains(zCoordinate, result, horizontalAccuracy))
                        {
                            result.Add(zCoordinate);
                        }
                    }
                }
            }

            // Bottom is appended without a duplicate check; sorting then reversing gives
            // descending z, e.g. {2, -10, 3} becomes {3, 2, -10}.
            result.Add(Bottom);
            result.Sort();
            result.Reverse();

            return result.ToArray();
        }

        /// <summary>
        /// Returns the ascending column x positions, each merged within verticalAccuracy: the
        /// surface line points, plus, when a phreatic line exists, the waternet line, phreatic line
        /// and head line points and the crossings between these lines.
        /// </summary>
        public double[] GetHorizontalVertexes()
        {
            List<double> result = new List<double>();

            if (SurfaceLine != null)
            {
                foreach (Point2D point in SurfaceLine.CalcPoints)
                {
                    if (!Contains(point.X, result, verticalAccuracy))
                    {
                        result.Add(point.X);
                    }
                }
            }

            if (Waternet != null && Waternet.PhreaticLine != null)
            {
                AddWaternetPoints(Waternet, result);
            }

            // Same condition as above, so crossings are gathered only when a phreatic line exists.
            if (Waternet != null && Waternet.PhreaticLine != null)
            {
                AddWaternetIntersections(Waternet, result);
            }

            result.Sort();

            return result.ToArray();
        }

        private double GetPorePressureFromWaternet(double x, double z)
        {
            if (!initialized)
            {
                initialized = true;
                Initialize();
            }

            // Negative values, for example where the interpolated head lies below z, are clamped
            // to 0.
            return Math.Max(0, interpolationGrid.GetInterpolatedValue(porePressureIndex, x, z));
        }

        /// <summary>
        /// Node-value callback for the grid: a one-element array whose porePressureIndex slot holds
        /// the exact pressure.
        /// </summary>
        private double[] GetDataValue(double x, double z)
        {
            return new[]
            {
                CalculatePorePressureBasedOnWaternet(x, z)
            };
        }

        /// <summary>
        /// Gives zero at or above the phreatic line and a hydrostatic value from the phreatic level
        /// between the surface and the phreatic line. Below the surface it uses the heads of the
        /// nearest waterline entries above and below z.
        /// </summary>
        private double CalculatePorePressureBasedOnWaternet(double x, double z)
        {
            if (Waternet == null || Waternet.PhreaticLine == null)
            {
                return 0.0;
            }

            double phreaticLevel = Waternet.PhreaticLine.GetZatX(x);

            if (z >= phreaticLevel)
            {
                return 0.0;
            }

            double surfaceLevel = SurfaceLine.GetZatX(x);
            if (z > surfaceLevel)
            {
                // Example: a phreatic level of 2.0, z = 1.0 and a unit weight of 9.81 give (2.0 -
                // 1.0) * 9.81 = 9.81.
                return Math.Max(0.0, (phreaticLevel - z) * Waternet.UnitWeightWater);
            }

            // The list is sorted by ascending Z and also holds entries for the phreatic and
            // surface levels.
            var intersectionsWithWaterlines = GetWaterlineListAtX(x, Waternet, surfaceLevel);

            // In ascending order, FirstOrDefault finds the lowest entry at or above z and
            // LastOrDefault the highest entry at or below z, each with 1E-3 slack. A point within
            // 1E-3 of an entry can therefore get the same entry for both.
            IntersectWaterLine waterLineAbove = intersectionsWithWaterlines.FirstOrDefault(p => p.Z >= z - 1E-3);
            IntersectWaterLine waterLineBelow = intersectionsWithWaterlines.LastOrDefault(p => p.Z <= z + 1E-3);

            if (waterLineAbove == null && waterLineBelow == null)
            {
                return 0.0;
            }

            double waterLevel = DetermineProperWaterLevel(x, z, waterLineAbove, waterLineBelow);

            return (waterLevel - z) * Waternet.UnitWeightWater;
        }

        /// <summary>
        /// Uses a single entry's head when only one is given or both are the same object; otherwise
        /// it blends the two heads linearly by depth.
        /// </summary>
        private static double DetermineProperWaterLevel(double x,
                                                        double z,
                                                        IntersectWaterLine waterLineAbove,
                                                        IntersectWaterLine waterLineBelow)
        {
            double waterLevel;

            if (ReferenceEquals(waterLineAbove, waterLineBelow) || waterLineBelow == null)
            {
                waterLevel = waterLineAbove.HeadLine.GetZatX(x);
            }
            else if (waterLineAbove == null)
            {
                waterLevel = waterLineBelow.HeadLine.GetZatX(x);
            }
            else
            {
                // The factor is 0 at the upper entry and 1 at the lower one. For example, upper Z
                // 0, lower Z -4 and z -1 give 0.25, so the level is 0.75 times the upper head plus
                // 0.25 times the lower head; equal Z values give 0 and avoid a division by zero.
                double interpolationFactor = waterLineAbove.Z == waterLineBelow.Z ? 0.0 : (waterLineAbove.Z - z) / (waterLineAbove.Z - waterLineBelow.Z);
                double waterLevelAbove = waterLineAbove.HeadLine.GetZatX(x);
                double waterLevelBelow = waterLineBelow.HeadLine.GetZatX(x);
                waterLevel = (1.0 - interpolationFactor) * waterLevelAbove +
                             interpolationFactor * waterLevelBelow;
            }

            return waterLevel;
        }

        /// <summary>
        /// Builds, sorts and caches the entries at x; surfaceLevel only matters on the first call
        /// for a given x.
        /// </summary>
        private List<IntersectWaterLine> GetWaterlineListAtX(double x, Waternet givenWaterNet, double surfaceLevel)
        {
            if (waternetLineDictionary.ContainsKey(x))
            {
                return waternetLineDictionary[x];
            }

            List<IntersectWaterLine> waterLines = new List<IntersectWaterLine>();

            AddLinesForWaternetLines(x, givenWaterNet, waterLines);
            AddLinesForPhreaticLine(x, givenWaterNet, surfaceLevel, waterLines);

            // The above/below search in CalculatePorePressureBasedOnWaternet relies on this
            // ascending Z order.
            waterLines.Sort((waterline1, waterline2) => waterline1.Z.CompareTo(waterline2.Z));
            waternetLineDictionary[x] = waterLines;

            return waterLines;
        }

        /// <summary>
        /// Adds one entry per crossing of each waternet line at x, paired with that line's head
        /// line.
        /// </summary>
        private static void AddLinesForWaternetLines(double x, Waternet givenWaterNet, List<IntersectWaterLine> waterLines)
        {
            var waternetLines = givenWaterNet.WaternetLineList;
            for (int i = 0; i < waternetLines.Count; i++)
            {
                // A line is used only where x lies between the first and last point x of its head
                // line.
                if (waternetLines[i].HeadLine != null &&
                    waternetLines[i].HeadLine.CalcPoints[0].X <= x &&
                    waternetLines[i].HeadLine.CalcPoints[waternetLines[i].HeadLine.CalcPoints.Count - 1].X >= x)
                {
                    var intersections = waternetLines[i].GetAllZatXForLine(x, verticalAccuracy);
                    var length = intersections.Count;
                    for (int j = 0; j < length; j++)
                    {
                        var intersectedWaterLine = new IntersectWaterLine { Z = intersections[j], HeadLine = waternetLines[i].HeadLine };
                        waterLines.Add(intersectedWaterLine);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the phreatic level and then the surface level as entries, each only if no entry
        /// lies within 1E-3 of it. Both use the phreatic line as head, so a surface at 3 and a
        /// phreatic level at 2 give two entries sharing that head.
        /// </summary>
        private static void AddLinesForPhreaticLine(double x, Waternet givenWaterNet, double surfaceLevel, List<IntersectWaterLine> waterLines)
        {
            if (givenWaterNet.PhreaticLine != null)
            {
                double phreaticLevel = givenWaterNet.PhreaticLine.GetZatX(x);
                if (!waterLines.Any(p => p.Z.AlmostEquals(phreaticLevel, 1e-3)))
                {
                    var phreaticLine = new IntersectWaterLine { Z = phreaticLevel, HeadLine = givenWaterNet.PhreaticLine };
                    waterLines.Add(phreaticLine);
                }
            }

            if (!waterLines.Any(p => p.Z.AlmostEquals(surfaceLevel, 1e-3)))
            {
                var surfaceLine = new IntersectWaterLine { Z = surfaceLevel, HeadLine = givenWaterNet.PhreaticLine };
                waterLines.Add(surfaceLine);
            }
        }

        private void Initialize()
        {
            // Hands the column, per-column and node-value methods to the grid as callbacks.
            interpolationGrid.Initialize(GetHorizontalVertexes, GetVerticalVertexes, GetDataValue);
        }

        /// <summary>
        /// Linear scan with an inclusive absolute tolerance; an empty list gives false.
        /// </summary>
        private bool Contains(double coordinate, List<double> values, double accuracy)
        {
            foreach (double value in values)
            {
                if (Math.Abs(value - coordinate) <= accuracy)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Collects the z of every crossing of each waternet line at x, dropping values within 1E-9
        /// of one already found.
        /// </summary>
        private double[] GetWaterLineIntersectionsWithX(double x)
        {
            List<double> result = new List<double>();
            if (Waternet != null)
            {
                for (int i = 0; i < Waternet.WaternetLineList.Count; i++)
                {
                    List<double> zCoordinates = Waternet.WaternetLineList[i].GetAllZatXForLine(x, 1E-6);

                    for (int j = 0; j < zCoordinates.Count; j++)
                    {
                        if (!Contains(zCoordinates[j], result, 1E-9))
                        {
                            result.Add(zCoordinates[j]);
                        }
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Adds the x of every point of the waternet lines, of the phreatic line and of those head
        /// lines that some waternet line references.
        /// </summary>
        private void AddWaternetPoints(Waternet waternetInput, List<double> xCoordinates)
        {
            foreach (var waternetLine in waternetInput.WaternetLineList)
            {
                foreach (Point2D point in waternetLine.CalcPoints)
                {
                    if (!Contains(point.X, xCoordinates, 1E-6))
                    {
                        xCoordinates.Add(point.X);
                    }
                }
            }

            if (waternetInput.PhreaticLine != null)
            {
                foreach (Point2D point in waternetInput.PhreaticLine.CalcPoints)
                {
                    if (!Contains(point.X, xCoordinates, 1E-6))
                    {
                        xCoordinates.Add(point.X);
                    }
                }
            }

            IEnumerable<HeadLine> waterlinesNotInWaternetLine = waternetInput.HeadLineList.Where(
                p => waternetInput.WaternetLineList.Any(q => q.HeadLine == p));
            foreach (HeadLine headLine in waterlinesNotInWaternetLine)
            {
                foreach (Point2D point in headLine.CalcPoints)
                {
                    if (!Contains(point.X, xCoordinates, 1E-6))
                    {
                        xCoordinates.Add(point.X);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the x of crossings between the surface line and each waternet line, then with the
        /// phreatic line, then between pairs of waternet lines.
        /// </summary>
        private void AddWaternetIntersections(Waternet waternetInput, List<double> xCoordinates)
        {
            if (SurfaceLine != null)
            {
                AddIntersectionsFromWaterNetLines(waternetInput, xCoordinates);
            }

            if (SurfaceLine != null && Waternet.PhreaticLine != null)
            {
                foreach (Point2D point in SurfaceLine.ClosedGeometryIntersectionXzPointsWithGeometryPointList(Waternet.PhreaticLine.CalcPoints))
                {
                    if (!Contains(point.X, xCoordinates, 1E-6))
                    {
                        xCoordinates.Add(point.X);
                    }
                }
            }

            AddIntersectionsForCrossingWaternetLines(waternetInput, xCoordinates);
        }

        /// <summary>
        /// Each unordered pair is visited once because j starts after i; the same object listed
        /// twice is skipped.
        /// </summary>
        private void AddIntersectionsForCrossingWaternetLines(Waternet waternetInput, List<double> xCoordinates)
        {
            for (int i = 0; i < waternetInput.WaternetLineList.Count; i++)
            {
                WaternetLine waternetLine1 = waternetInput.WaternetLineList[i];
                for (int j = i + 1; j < waternetInput.WaternetLineList.Count; j++)
                {
                    WaternetLine waternetLine2 = waternetInput.WaternetLineList[j];
                    if (ReferenceEquals(waternetLine1, waternetLine2))
                    {
                        continue;
                    }

                    foreach (Point2D point in waternetLine1.ClosedGeometryIntersectionXzPointsWithGeometryPointList(waternetLine2.CalcPoints))
                    {
                        if (!Contains(point.X, xCoordinates, 1E-6))
                        {
                            xCoordinates.Add(point.X);
                        }
                    }
                }
            }
        }

        private void AddIntersectionsFromWaterNetLines(Waternet waternetInput, List<double> xCoordinates)
        {
            for (int i = 0; i < waternetInput.WaternetLineList.Count; i++)
            {
                WaternetLine waternetLine = waternetInput.WaternetLineList[i];
                if (ReferenceEquals(waternetLine, SurfaceLine))
                {
                    continue;
                }

                foreach (Point2D point in SurfaceLine.ClosedGeometryIntersectionXzPointsWithGeometryPointList(waternetLine.CalcPoints))
                {
                    if (!Contains(point.X, xCoordinates, 1E-6))
                    {
                        xCoordinates.Add(point.X);
                    }
                }
            }
        }
    }
}
