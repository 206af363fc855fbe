using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Calculation
{
    /// <summary>
    /// Class that handles calculations
    /// </summary>
    public class SoilProfileCalculation
    {
        /// <summary>
        /// Positions in the value array built by GetDataValue; each index must match the order of
        /// the six values there.
        /// </summary>
        private const int soilWeightIndex = 0;
        private const int freeWaterIndex = 1;
        private const int subSoilHydrostaticPorePressureIndex = 2;
        private const int surfaceLineIndex = 3;
        private const int phreaticLineIndex = 4;
        private const int topAquiferIndex = 5;

        /// <summary>
        /// Positions in the object array built by GetObjectValue; soil properties first, then the
        /// layer.
        /// </summary>
        private const int soilPropertiesIndex = 0;
        private const int soilLayerIndex = 1;

        /// <summary>
        /// Tolerance in metres for comparing levels, used when deciding whether an interval lies
        /// above z and when merging near-equal z values.
        /// </summary>
        private const double horizontalAccuracy = 0.000000001;

        /// <summary>
        /// Built lazily on the first query and never rebuilt, so changing SoilProfile, PhreaticLine
        /// or WaterDefinition after a query does not change grid-based results.
        /// </summary>
        private InterpolationGrid interpolationGrid;
        private double[] horizontalVertexes;
        /// <summary>
        /// Cache of z coordinates per exact x key; it is never cleared, so it can go stale in the
        /// same way as the grid.
        /// </summary>
        private readonly Dictionary<double, double[]> verticalVertexes = new Dictionary<double, double[]>();

        /// <summary>
        /// Creates a new instance of <see cref="SoilProfileCalculation"/>
        /// </summary>
        public SoilProfileCalculation()
        {
            UnitWeightWater = 9.81;
        }

        /// <summary>
        /// Gets or sets the soil profile.
        /// </summary>
        public SoilProfile2D SoilProfile { get; set; }

        /// <summary>
        /// Gets or sets the phreatic line.
        /// The phreatic line gives the position of the phreatic water level throughout the soil profile.
        /// </summary>
        public HeadLine PhreaticLine { get; set; }

        /// <summary>
        /// Gets or sets the unit weight of water.
        /// </summary>
        public double UnitWeightWater { get; set; }

        /// <summary>
        /// Gets or sets the water definition options.
        /// </summary>
        public WaterDefinitionOptions WaterDefinition { get; set; }

        /// <summary>
        /// Gets the <see cref="SoilProperties"/> at x,z
        /// </summary>
        /// <param name="x"> The x value.</param>
        /// <param name="z"> The z value.</param>
        /// <returns>The <see cref="SoilProperties"/> at x,z, </returns>
        public SoilProperties GetSoil(double x, double z)
        {
            if (interpolationGrid == null)
            {
                Initialize();
            }

            return (SoilProperties)interpolationGrid.GetObject(soilPropertiesIndex, x, z);
        }

        /// <summary>
        /// Gets the <see cref="SoilLayer2D"/> at x,z
        /// </summary>
        /// <param name="x">The x value.</param>
        /// <param name="z">The z value.</param>
        /// <returns>The <see cref="SoilLayer2D"/> at x,z, </returns>
        public SoilLayer2D GetSoilLayer(double x, double z)
        {
            if (interpolationGrid == null)
            {
                Initialize();
            }

            return (SoilLayer2D)interpolationGrid.GetObject(soilLayerIndex, x, z);
        }

        /// <summary>
        /// Gets the soil weight at x,z.
        /// </summary>
        /// <param name="x"> The x value</param>
        /// <param name="z"> The z value</param>
        /// <returns> The soil weight</returns>
        public double GetSoilWeight(double x, double z)
        {
            if (interpolationGrid == null)
            {
                Initialize();
            }

            return interpolationGrid.GetInterpolatedValue(soilWeightIndex, x, z);
        }

        /// <summary>
        /// Gets the effective soil weight at x,z, taking into account phreatic line.
        /// </summary>
        /// <param name="soilLayer">The soil layer</param>
        /// <param name="x"> The x location.</param>
        /// <param name="z"> The z location.</param>
        /// <returns> The effective soil weight.</returns>
        public double GetSoilLayerWeight(SoilLayer2D soilLayer, double x, double z)
        {
            // Computed directly, not through the grid, because the result depends on the given
            // layer.
            return CalculateEffectiveWeight(x, z, soilLayer);
        }

        /// <summary>
        /// Gets the free water pressure at x,z.
        /// </summary>
        /// <returns> the free water pressure</returns>
        public double GetFreeWaterPressure(double x, double z)
        {
            if (interpolationGrid == null)
            {
                Initialize();
            }

            return interpolationGrid.GetInterpolatedValue(freeWaterIndex, x, z);
        }

        /// <summary>
        /// Gets the sub soil hydro static pore pressure at x,z.
        /// </summary>
        /// <param name="x"> The x value.</param>
        /// <param name="z"> The z value.</param>
        /// <returns> The sub soil hydro static pore pressure.</returns>
        public double GetSubSoilHydrostaticPorePressure(double x, double z)
        {
            if (interpolationGrid == null)
            {
                Initialize();
            }

            return interpolationGrid.GetInterpolatedValue(subSoilHydrostaticPorePressureIndex, x, z);
        }

        /// <summary>
        /// Gets the surface level at x.
        /// </summary>
        /// <param name="x"> The horizontal location.</param>
        /// <returns>The level of the surface line at the horizontal position.</returns>
        public double GetSurfaceLevel(double x)
        {
            if (interpolationGrid == null)
            {
                Initialize();
            }

            // Level values depend on x only, so z is passed as NaN.
            return interpolationGrid.GetInterpolatedValue(surfaceLineIndex, x, double.NaN, double.NaN);
        }

        /// <summary>
        /// Gets the phreatic level at x.
        /// </summary>
        /// <param name="x"> The horizontal location.</param>
        /// <returns>The level of the phreatic line at the horizontal position.</returns>
        public double GetPhreaticLevel(double x)
        {
            if (interpolationGrid == null)
            {
                Initialize();
            }

            return interpolationGrid.GetInterpolatedValue(phreaticLineIndex, x, double.NaN, double.NaN);
        }

        /// <summary>
        /// Gets the top aquifer level at x.
        /// </summary>
        /// <param name="x"> The x value.</param>
        /// <returns> The level of the top of the highest (top-most) aquifer, or when there are no aquifers, NaN.</returns>
        public double GetTopAquiferLevel(double x)
        {
            if (interpolationGrid == null)
            {
                Initialize();
            }

            return interpolationGrid.GetInterpolatedValue(topAquiferIndex, x, double.NaN, double.NaN);
        }

        /// <summary>
        /// Gets the center of gravity calculated from the given x,z value.
        /// </summary>
        /// <param name="x"> The horizontal position.</param>
        /// <param name="z"> The z value.</param>
        /// <returns>The center of gravity.</returns>
        public double GetCenterOfGravity(double x, double z)
        {
            // Keeps the vertexes at or above z, with a small tolerance so a vertex equal to z is
            // not lost; adding z afterwards makes z the last, lowest boundary.
            List<double> zValues = GetVerticalVertexes(x).Where(p => p >= z - 0.000001).ToList();
            zValues.Add(z);

            // For usage in the center of gravity calculation
            double centraleGewichtLijn = 0;
            double gewichtLijnSom = 0;

            // Calculate the center of gravity (sum of the verticals mid weight over the sum of the vertical weights)
            // When z is exactly on a division, it is correct that the mid z value has a part which is 0 (mid - z).
            for (var i = 0; i < zValues.Count - 1; i++)
            {
                // Vertexes run top to bottom, so deltaZ is positive. For example, boundaries 2.0
                // and 0.5 give midZ 1.25 and deltaZ 1.5.
                var midZ = (zValues[i] + zValues[i + 1]) / 2;
                var deltaZ = zValues[i] - zValues[i + 1];

                // Determine the soil at the mid of the vertical cell.
                var soilProperties = GetSoil(x,midZ);

                // If there is no soil we cannot calculate weight nor center of gravity so we skip that part
                if (soilProperties != null)
                {
                    // Use dry/wet depending on z value of interpolation mesh.
                    double gewichtLijn = deltaZ * soilProperties.UnitWeight;

                    gewichtLijnSom += gewichtLijn;
                    centraleGewichtLijn += midZ * gewichtLijn;
                }
            }

            // Weighted mean of the cell mid levels. If no cell has soil, both sums are zero and
            // the result is NaN.
            return centraleGewichtLijn / gewichtLijnSom;
        }

        /// <summary>
        /// Gets the vertical vertexes at x.
        /// </summary>
        /// <param name="x">The horizontal location.</param>
        /// <returns>The z coordinates at x, from top to bottom.</returns>
        public double[] GetVerticalVertexes(double x)
        {
            // The key is the exact double x, so x values that differ only by rounding get separate
            // cache entries.
            if (!verticalVertexes.ContainsKey(x))
            {
                verticalVertexes[x] = GetZCoordinates(x);
            }

            return verticalVertexes[x];
        }

        public double[] GetHorizontalVertexes()
        {
            // Computed once and then reused; later changes to the profile or line are not picked
            // up.
            return horizontalVertexes ?? (horizontalVertexes = DetermineColumnCoordinates());
        }

        internal object DetermineSoilProperties(double x, double z)
        {
            SoilWeightInterpolationProfile soilProfileIntervalsForSoilWeightCalculation = CreateSoilProfileIntervalsForSoilWeightCalculation(x);
            // The first interval containing z wins, so at a boundary shared by two intervals the
            // upper one is chosen.
            SoilWeightInterpolationInterval soilProfileSelectedInterval =
                soilProfileIntervalsForSoilWeightCalculation.Intervals.FirstOrDefault(i => i.TopLevel >= z && i.BottomLevel <= z);
            if (soilProfileSelectedInterval != null)
            {
                switch (soilProfileSelectedInterval.SoilSaturation)
                {
                    case SoilSaturationType.Unsaturated :
                        return soilProfileSelectedInterval.Soil.GetDrySoilProperties();
                    case SoilSaturationType.Saturated:
                        return soilProfileSelectedInterval.Soil.GetWetSoilProperties();
                    // Undetermined saturation gives no properties, and neither does a z outside
                    // every interval; both return null.
                    default:
                        break;
                }
            }
            return null;
        }

        internal double CalculateSoilWeight(double x, double z)
        {
            double totalWeight = 0;

            foreach (SoilWeightInterpolationInterval interval in CreateSoilProfileIntervalsForSoilWeightCalculation(x).Intervals)
            {
                // Intervals are ordered top to bottom, so once an interval's top is below z every
                // later one is too.
                if (ComputeDoubles.IsLessThan(interval.TopLevel, z, horizontalAccuracy))
                {
                    break;
                }

                double top = interval.TopLevel;
                // Clips the lowest interval that is counted at z. For example, with top 3, bottom
                // 1 and z 2, only 1 m of that interval contributes.
                double bottom = Math.Max(z, interval.BottomLevel);
                double deltaHeight = top - bottom;

                double weightInInterval = interval.GetSoilUnitWeight();
                totalWeight += deltaHeight * weightInInterval;
            }

            // Clamps to zero, so points above the surface get weight 0 rather than a negative
            // value.
            return Math.Max(0, totalWeight);
        }

        internal double CalculateEffectiveWeight(double x, double z, SoilLayer2D soilLayer)
        {
            double totalWeight = 0;

            foreach (SoilWeightInterpolationInterval interval in CreateSoilProfileIntervalsForSoilWeightCalculation(x).Intervals)
            {
                if (ComputeDoubles.IsLessThan(interval.TopLevel, z, horizontalAccuracy))
                {
                    break;
                }

                // Skips zero-height intervals and intervals without soil, since GetSoilUnitWeight
                // would dereference a null Soil.
                if (interval.TopLevel - interval.BottomLevel > 0
                    && interval.Soil != null)
                {
                    var middleOfInterval = (interval.TopLevel + interval.BottomLevel) / 2;
                    
                    // The interval counts only when its middle lies inside the given layer, so
                    // weight from other layers is left out.
                    if (soilLayer.GeometrySurface.ContainsPoint(x, middleOfInterval))
                    {
                        double bottom = Math.Max(z, interval.BottomLevel);
                        double deltaHeight = interval.TopLevel - bottom;

                        double weightInInterval = interval.GetSoilUnitWeight();

                        if (interval.SoilSaturation == SoilSaturationType.Saturated)
                        {
                            // Below the phreatic level the water unit weight is subtracted to give
                            // the buoyant weight.
                            weightInInterval -= this.UnitWeightWater;
                        }

                        totalWeight += deltaHeight * weightInInterval;
                    }
                }
            }

            return Math.Max(0, totalWeight);
        }

        internal double[] DetermineColumnCoordinates()
        {
            SortedSet<double> xCoordinates = new SortedSet<double>();

            CollectPhreaticLineXCoordinates(xCoordinates);

            CollectSurfacesXCoordinates(xCoordinates);

            CollectSurfacePhreaticLineIntersectionPoints(xCoordinates);

            // Snapshot taken before Clear, because the same set is then refilled with the thinned
            // result.
            var allCoordinates = xCoordinates.ToArray();
            var count = xCoordinates.Count;
            // Remove all columns which are too close to each other.
            xCoordinates.Clear();
            if (allCoordinates.Length > 0)
            {
                xCoordinates.Add(allCoordinates[0]);
                for (int i = 1; i < count; i++)
                {
                    // Drops any column closer than 0.01 to the last kept column. For example,
                    // 1.000, 1.005 and 1.02 keep 1.000 and 1.02.
                    if (allCoordinates[i] - xCoordinates.Last() > 0.01)
                    {
                        xCoordinates.Add(allCoordinates[i]);
                    }
                }
            }
            
            return xCoordinates.ToArray();
        }

        private SoilWeightInterpolationProfile CreateSoilProfileIntervalsForSoilWeightCalculation(double x)
        {
            // The 1D profile at x determines the intervals. They are then split at the phreatic
            // crossings.
            SoilProfile1D soilProfile1D = SoilProfile.GetSoilProfile1D(x, true);
            var soilWeightInterpolationProfile = new SoilWeightInterpolationProfile(soilProfile1D);

            List<double> phreaticLevels = SoilStressHelperFunctions.DeterminePhreaticLevelsAtX(x, PhreaticLine);

            // remove phreatic levels above the relevant highest phreatic level
            var surfaceLevel = CalculateSurfaceLevel(x);
            var relevantHighestPhreaticLevel = SoilStressHelperFunctions.DeterminePhreaticLevelAtX(x, WaterDefinition, PhreaticLine, surfaceLevel);
            // Drops crossings more than 0.001 above the governing phreatic level. If that level is
            // NaN, nothing is removed, because comparisons with NaN are false.
            phreaticLevels.RemoveAll(level => ComputeDoubles.IsLessThan(relevantHighestPhreaticLevel, level, 0.001));
            soilWeightInterpolationProfile.InsertPhreaticLevels(phreaticLevels);

            return soilWeightInterpolationProfile;
        }

        private double CalculateSurfaceLevel(double x)
        {
            return SoilProfile.Geometry.SurfaceLine.GetZatX(x);
        }

        private double CalculatePhreaticLevel(double x)
        {
            // Fewer than two points cannot define a line, so the profile bottom is used instead,
            // which makes the water pressures zero.
            if (PhreaticLine == null || PhreaticLine.CalcPoints.Count < 2)
            {
                // when there is no phreatic line => set bottom of soil profile as phreatic level
                //  this means no water pressures will be applied
                return SoilProfile.GetSoilProfile1D(x, false).BottomLevel;
            }

            var surfaceLevel = CalculateSurfaceLevel(x);
                       
            return SoilStressHelperFunctions.DeterminePhreaticLevelAtX(x, WaterDefinition, PhreaticLine, surfaceLevel);
        }

        private double CalculateFreeWaterWeight(double x, double z)
        {
            var surfaceLevel = CalculateSurfaceLevel(x);
            var phreaticLevel = CalculatePhreaticLevel(x);

            // Water only counts above both z and the surface. For example, a phreatic level of 2,
            // surface 1 and z 0 give 1 × 9.81 = 9.81.
            return Math.Max(0, (phreaticLevel - Math.Max(z, surfaceLevel)) * UnitWeightWater);
        }

        private double CalculateSubSoilHydroStaticPorePressure(double x, double z)
        {
            double subsoilHydrostatisch = 0;
            if (PhreaticLine == null || PhreaticLine.CalcPoints.Count == 0)
            {
                return subsoilHydrostatisch;
            }


            double surfaceLevel = CalculateSurfaceLevel(x);
            // Capped at the surface, so water standing above the surface does not add subsoil
            // pressure; that part is reported as free water.
            double phreaticLevel = Math.Min(CalculatePhreaticLevel(x), surfaceLevel);

            // A point at or above the phreatic level gets no pressure.
            if (phreaticLevel <= z)
            {
                // No pressure below the water level.
                return subsoilHydrostatisch;
            }

            subsoilHydrostatisch = Math.Max(0, (phreaticLevel - z) * UnitWeightWater);

            return subsoilHydrostatisch;
        }

        private double CalculateTopAquifer(double x)
        {
            var soilProfile1D = SoilProfile.GetSoilProfile1D(x, false);
            // NaN signals that there is no aquifer at this x.
            return soilProfile1D.GetAquiferLayers().Count > 0
                ? soilProfile1D.GetTopLevelOfHighestAquifer()
                : double.NaN;
        }

        private void Initialize()
        {
            interpolationGrid = new InterpolationGrid();
            // The grid calls back into this class for its columns, rows, numeric values and object
            // values; the index constants must match these callbacks.
            interpolationGrid.Initialize(DetermineColumnCoordinates, GetZCoordinates, GetDataValue, GetObjectValue);
        }

        private void CollectSurfacesXCoordinates(SortedSet<double> xCoordinates)
        {
            if (SoilProfile != null)
            {
                foreach (SoilLayer2D soil in SoilProfile.Surfaces)
                {
                    if (soil.GeometrySurface.OuterLoop != null)
                    {
                        foreach (Point2D point2D in soil.GeometrySurface.OuterLoop.CalcPoints)
                        {
                            xCoordinates.Add(point2D.X);
                        }
                    }
                }
            }
        }

        private void CollectSurfacePhreaticLineIntersectionPoints(SortedSet<double> xCoordinates)
        {
            // Include phreatic line intersection points
            if (SoilProfile != null)
            {
                foreach (SoilLayer2D soil in SoilProfile.Surfaces)
                {
                    // Adds x values where the phreatic line crosses layer outlines, so the grid
                    // gets a column at each wet/dry change along a boundary.
                    if (soil.GeometrySurface.OuterLoop != null && PhreaticLine != null)
                    {
                        foreach (Point2D intersectionPoint in
                            soil.GeometrySurface.OuterLoop
                                .ClosedGeometryIntersectionXzPointsWithGeometryPointList(PhreaticLine.CalcPoints))
                        {
                            // Include x value of intersection point in set of x coordinates
                            xCoordinates.Add(intersectionPoint.X);
                        }
                    }
                }
            }
        }

        private void CollectPhreaticLineXCoordinates(SortedSet<double> xCoordinates)
        {
            if (PhreaticLine != null)
            {
                foreach (Point2D point2D in PhreaticLine.CalcPoints)
                {
                    xCoordinates.Add(point2D.X);
                }
            }
        }

        private double[] GetZCoordinates(double x)
        {
            List<double> sortedZValues = new List<double>();

            if (SoilProfile != null)
            {
                SoilProfile1D soilProfile1D = SoilProfile.GetSoilProfile1D(x, true);
                for (int i = 0; i < soilProfile1D.LayerCount; i++)
                {
                    // Near-duplicate levels within the tolerance are merged so the grid gets no
                    // zero-height rows.
                    if (!Contains(soilProfile1D.Layers[i].TopLevel, sortedZValues, horizontalAccuracy))
                    {
                        sortedZValues.Add(soilProfile1D.Layers[i].TopLevel);
                    }
                }

                // Only the bottom of the lowest layer is added; the other bottoms coincide with
                // the tops of the layers below them.
                if (soilProfile1D.Layers.Count > 0 && !Contains(soilProfile1D.Layers[soilProfile1D.LayerCount - 1].BottomLevel, sortedZValues, horizontalAccuracy))
                {
                    sortedZValues.Add(soilProfile1D.Layers[soilProfile1D.LayerCount - 1].BottomLevel);
                }
            }

            if (PhreaticLine != null)
            {
                foreach (double zValue in PhreaticLine.GetAllZatXForLine(x, 0.001))
                {
                    if (!Contains(zValue, sortedZValues, horizontalAccuracy))
                    {
                        sortedZValues.Add(zValue);
                    }
                }
            }

            // Sort followed by Reverse gives the descending, top-first order that
            // GetCenterOfGravity relies on.
            sortedZValues.Sort();
            sortedZValues.Reverse();

            return sortedZValues.ToArray();
        }

        private double[] GetDataValue(double x, double z)
        {
            // The element order must follow the index constants at the top of the class.
            return new double[6]
            {
                CalculateSoilWeight(x, z), CalculateFreeWaterWeight(x, z), CalculateSubSoilHydroStaticPorePressure(x, z),
                CalculateSurfaceLevel(x), CalculatePhreaticLevel(x), CalculateTopAquifer(x)
            };
        }

        private object[] GetObjectValue(double x, double z)
        {
            return new object[2]
            {
                DetermineSoilProperties(x, z),
                SoilProfile.GetSoilLayer(new Point2D(x, z))
            };
        }

        private bool Contains(double coordinate, List<double> values, double accuracy)
        {
            foreach (double d in values)
            {
                if ((d - coordinate).AlmostZero(accuracy))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
