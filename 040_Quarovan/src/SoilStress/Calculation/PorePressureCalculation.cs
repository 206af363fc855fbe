/*
 * Computes pore pressures, total stress and effective stress at a point from the soil profile, the
 * loads, the earthquake and either a water net or a water mesh. Excess (unconsolidated) pore
 * pressure has three parts: soil weight, loads and earthquake. Each part weights a consolidator's
 * pressure by 1 - consolidation/100 and is nonzero only for WaterNet at or just below the phreatic
 * line. GetDataValue computes the three parts at grid nodes, and a lazily built InterpolationGrid
 * reads them back. Its columns come from GetHorizontalVertexes and its z levels from the soil
 * profile, and loads bypass the grid when LoadsCalculation reports them as not interpolatable. The
 * grid, the cached columns and that flag are built on the first query and never rebuilt, so all
 * inputs must be set beforehand.
 */
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.Geo.Common.WaterMesh;
using Quarovan.SoilStress.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.SoilStress.Calculation
{
    public class PorePressureCalculation
    {
        #region Constants

        /// <summary>
        /// Positions of the three excess pore pressure parts in the array GetDataValue returns and
        /// the grid stores per node.
        /// </summary>
        private const int soilPorePressureIndex = 0;
        private const int loadsPorePressureIndex = 1;
        private const int earthquakePorePressureIndex = 2;
        /// <summary>
        /// Tolerance for level comparisons, for merging column coordinates and for deciding that a
        /// layer is fully consolidated.
        /// </summary>
        private const double consolidationAccuracy = 1.0E-3 * 1;
        /// <summary>
        /// A consolidation of 100 (percent) means no excess pore pressure remains for that
        /// consolidator.
        /// </summary>
        private const int maxConsolidationPercentage = 100;

        #endregion

        #region Properties

        public SoilProfileCalculation SoilProfileCalculation { get; set; } = new SoilProfileCalculation();

        public LoadsCalculation LoadsCalculation { get; set; } = new LoadsCalculation();

        public HydraulicPressureCalculation HydraulicPressureCalculation { get; set; } = new HydraulicPressureCalculation();
        public DegreeOfConsolidationMatrix ConsolidationMatrix { get; set; } = new DegreeOfConsolidationMatrix();

        /// <summary>
        /// Lower bound on effective stress enforced by GetCalcTotalPorePressure.
        /// </summary>
        public double MinimumEffectiveStress { get; set; }

        public WaterDefinitionOptions WaterDefinition { get; set; }

        public WaterMeshModel WaterMesh { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Whichever of the three excess pore pressure getters runs first builds the grid; later
        /// calls reuse it.
        /// </summary>
        public double GetUnconsolidatedPorePressure(double x, double z)
        {
            if (interpolationGrid == null)
            {
                interpolationGrid = new InterpolationGrid();
                Initialize();
            }

            return interpolationGrid.GetInterpolatedValue(soilPorePressureIndex, x, z, 0.0);
            }

            public double GetUnconsolidatedPorePressureFromLoads(double x, double z)
            {
                if (interpolationGrid == null)
                {
                    interpolationGrid = new InterpolationGrid();
                    Initialize();
                }

                // Set in Initialize from LoadsCalculation.AreLoadsInterpolatable.
                if (allowInterpolatedPorePressureFromLoads)
                {
                    return interpolationGrid.GetInterpolatedValue(loadsPorePressureIndex, x, z, 0.0);
                }


                // With line loads or angled distributions, the load part is computed directly at
                // the point on every call instead of being interpolated.
                Point2D coordinate = new Point2D(x, z);
                SoilLayer2D soilLayer = SoilProfileCalculation.SoilProfile.GetSoilLayer(coordinate);
                return CalculateUnconsolidatedPorePressureFromLoads(x, z, soilLayer);
            }

            public double GetUnconsolidatedPorePressureFromEarthquake(double x, double z)
        {
            if (interpolationGrid == null)
            {
                interpolationGrid = new InterpolationGrid();
                Initialize();
            }

            return interpolationGrid.GetInterpolatedValue(earthquakePorePressureIndex, x, z, 0.0);
        }

        private double CalculateUnconsolidatedPorePressureFromEarthquake(double x, double z, SoilLayer2D soilLayer)
        {
            // Zero unless the water is a water net and z is no more than 1e-3 above the phreatic
            // line at x.
            if (WaterDefinition != WaterDefinitionOptions.WaterNet
                || z > SoilProfileCalculation.PhreaticLine.GetZatX(x) + consolidationAccuracy)
            {
                return 0;
            }

            // Only the first Earthquake consolidator is used, because the method returns there.
            // For example, consolidation 40 gives degree 0.6, so the result is water stress + 0.6
            // × vertical soil stress; at 100 (within 1e-3) only the water stress remains.
            foreach (var consolidator in ConsolidationMatrix.Consolidators)
            {
                if (consolidator is Earthquake)
                {
                    double consolidation = ConsolidationMatrix.GetConsolidation(consolidator, soilLayer);
                    if (Math.Abs(consolidation - maxConsolidationPercentage) > consolidationAccuracy)
                    {
                        double degreeOfConsolidation = 1 - consolidation / maxConsolidationPercentage;
                        return LoadsCalculation.GetEarthquakeWaterStress(x, z) + degreeOfConsolidation * LoadsCalculation.GetVerticalEarthquakeSoilStress(x, z);
                    }
                    else
                    {
                        return LoadsCalculation.GetEarthquakeWaterStress(x, z);
                    }
                }
            }
            return 0;
        }

        #endregion

        /// <summary>
        /// Gets the total unconsolidated pressure at the <paramref name="x"/> and <paramref name="z"/> point in this instance.
        /// </summary>
        /// <returns></returns>
        public double GetExcessPorePressure(double x, double z)
        {
            // Sum of the three excess parts, each read from the grid or computed as described
            // above.
            return GetUnconsolidatedPorePressure(x, z)
                + GetUnconsolidatedPorePressureFromLoads(x, z) + GetUnconsolidatedPorePressureFromEarthquake(x, z);
        }

        /// <summary>
        /// Gets the total pore pressure at the <paramref name="x"/> and <paramref name="z"/> point in this instance.
        /// </summary>
        /// <returns></returns>
        internal double GetTotalPorePressure(double x, double z)
        {
            // On a water mesh the mesh gives the whole total pore pressure; no hydrostatic or
            // excess part is added.
            if (WaterDefinition == WaterDefinitionOptions.WaterMesh)
            {
                return GetTotalPorePressureUsingMesh(x, z);
            }

            return HydraulicPressureCalculation.GetPorePressure(x, z)
                        + GetExcessPorePressure(x, z);
        }

        /// <summary>
        /// Gets the calculated the total pore pressure, when limited for negative effective stress.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns></returns>
        public double GetCalcTotalPorePressure(double x, double z)
        {
            // Example: stress 100, pressure 95 and MinimumEffectiveStress 10 give 5 < 10, so 90 is
            // returned; with stress 5 the result is clamped to 0.
            double stress = GetTotalStress(x, z, true);
            double pressure = GetTotalPorePressure(x, z);
            if (stress - pressure < MinimumEffectiveStress)
            {
                return Math.Max(0, stress - MinimumEffectiveStress);
            }

            return pressure;
        }

        /// <summary>
        /// Gets the total stress at the <paramref name="x"/> and <paramref name="z"/> point in this instance.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="z"></param>
        /// <param name="isCorrectedForNegativeValue"></param>
        /// <returns></returns>
        public double GetTotalStress(double x, double z, bool isCorrectedForNegativeValue = true)
        {
            // Soil weight plus free water above the surface plus all load stress; the loads
            // already include the vertical earthquake soil stress and trees.
            double totalStress = SoilProfileCalculation.GetSoilWeight(x, z)
                                + SoilProfileCalculation.GetFreeWaterPressure(x, z)
                                + LoadsCalculation.GetPressure(x, z);

            if (isCorrectedForNegativeValue)
            {
                return Math.Max(0, totalStress);
            }

            return totalStress;
        }

        /// <summary>
        /// Gets the effective stress at the <paramref name="x"/> and <paramref name="z"/> point in this instance.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns></returns>
        public double GetEffectiveStress(double x, double z)
        {
            // Both terms use the clamped total stress, so where the cap applies the effective
            // stress equals MinimumEffectiveStress, or the whole total stress when the cap clamps
            // to 0.
            return GetTotalStress(x, z) - GetCalcTotalPorePressure(x, z);
        }

        /// <summary>
        /// Passed to the grid as its z-coordinate source, so grid rows follow only the soil
        /// profile's vertical vertexes.
        /// </summary>
        private double[] GetVerticalVertexes(double x)
        {
            return SoilProfileCalculation.GetVerticalVertexes(x);
        }

        public VerticalVertex[] GetVerticalVertexesDiscontinuous(double x)
        {
            List<VerticalVertex> allVertexes = new List<VerticalVertex>();

            SoilStressHelperFunctions.AddZValuesToVertexList(allVertexes, GetVerticalVertexes(x), false);
            // For a water mesh, the mesh intersection levels at x at or below the phreatic level
            // (within 1e-3) are added to the soil profile levels.
            if (WaterDefinition == WaterDefinitionOptions.WaterMesh)
            {
                double phreaticLevel = SoilProfileCalculation.GetPhreaticLevel(x);
                double[] valuesToAdd = WaterMesh.DetermineIntersectionLevels(x)
                                                .Where(level => level.IsLessThanOrEqualTo(phreaticLevel, consolidationAccuracy))
                                                .ToArray();

                SoilStressHelperFunctions.AddZValuesToVertexList(allVertexes, valuesToAdd, true);
            }

            List<VerticalVertex> discontinuousVertexes = new List<VerticalVertex>();
            foreach (VerticalVertex vertex in allVertexes)
            {
                // Only for WaterNet is each level split into a pair 1e-4 above and below it,
                // keeping IsMeshPoint. The profile bottom stays single, so no point falls below
                // the geometry; other water options keep the levels unchanged.
                if (WaterDefinition == WaterDefinitionOptions.WaterNet)
                {
                    if (vertex.ZCoordinate.AlmostEquals(SoilProfileCalculation.SoilProfile.Geometry.Bottom, consolidationAccuracy))
                    {
                        discontinuousVertexes.Add(vertex);
                    }
                    else
                    {
                        var positiveOffsetVertex = new VerticalVertex
                        {
                            ZCoordinate = vertex.ZCoordinate + 1.0E-4,
                            IsMeshPoint = vertex.IsMeshPoint
                        };
                        discontinuousVertexes.Add(positiveOffsetVertex);

                        var negativeOffsetVertex = new VerticalVertex
                        {
                            ZCoordinate = vertex.ZCoordinate - 1.0E-4,
                            IsMeshPoint = vertex.IsMeshPoint
                        };
                        discontinuousVertexes.Add(negativeOffsetVertex);
                    }
                }
                else
                {
                    discontinuousVertexes.Add(vertex);
                }
            }

            return discontinuousVertexes.ToArray();
        }

        private double[] GetHorizontalVertexes()
        {
            // Cached on first use. Columns are the soil profile's horizontal vertexes plus the
            // start and end of each uniform-load consolidator not within 1e-3 of a value already
            // present, sorted ascending. For example, existing 0 and 10 with a load from 5 to
            // 10.0005 adds only 5.
            if (vertexes == null)
            {
                List<double> xValues = new List<double>(SoilProfileCalculation.GetHorizontalVertexes());
                var uniformConsolidators = ConsolidationMatrix.Consolidators.Where(p => p is UniformLoad);
                foreach (UniformLoad uniformLoad in uniformConsolidators)
                {
                    if (!Contains(xValues, uniformLoad.XStart, consolidationAccuracy)) xValues.Add(uniformLoad.XStart);
                    if (!Contains(xValues, uniformLoad.XEnd, consolidationAccuracy)) xValues.Add(uniformLoad.XEnd);
                }

                xValues.Sort();

                vertexes = xValues.ToArray();
            }

            return vertexes;
        }

        #region Private Methods
        private InterpolationGrid interpolationGrid;
        private double[] vertexes;
        private bool allowInterpolatedPorePressureFromLoads;

        private void Initialize()
        {
            // The flag is set before the grid is built, and the grid receives the column, z and
            // per-node value callbacks, with null as the fourth argument.
            allowInterpolatedPorePressureFromLoads = LoadsCalculation.AreLoadsInterpolatable();
            interpolationGrid.Initialize(new InterpolationGrid.GetColumnCoordinates(GetHorizontalVertexes),
                                                new InterpolationGrid.GetZCoordinates(GetVerticalVertexes),
                                                new InterpolationGrid.GetDataValue(GetDataValue),
                                                null);
        }

        internal double CalculateUnconsolidatedPorePressureFromLoads(double x, double z, SoilLayer2D soilLayer)
        {
            double stress = 0.0;
            // Zero unless the water is a water net and z is at most 1e-6 above the phreatic line
            // at x.
            if (WaterDefinition == WaterDefinitionOptions.WaterNet
                && z <= SoilProfileCalculation.PhreaticLine.GetZatX(x) + 1.0E-6)
            {
                // Every consolidator that is not fully consolidated adds its degree times its load
                // pressure, but only uniform and line loads contribute. For example, a uniform
                // load giving 50 at a layer consolidated to 80 adds 0.2 × 50 = 10.
                foreach (var consolidator in ConsolidationMatrix.Consolidators)
                {
                    double consolidation = ConsolidationMatrix.GetConsolidation(consolidator, soilLayer);
                    if (Math.Abs(consolidation - maxConsolidationPercentage) > consolidationAccuracy)
                    {
                        double degreeOfConsolidation = 1 - consolidation / maxConsolidationPercentage;
                        if (consolidator is UniformLoad)
                        {
                            stress += degreeOfConsolidation * LoadsCalculation.GetLoadPressure((UniformLoad)consolidator, x, z);
                        }
                        else if (consolidator is LineLoad)
                        {
                            stress += degreeOfConsolidation * LoadsCalculation.GetLoadPressure((LineLoad)consolidator, x, z);
                        }
                    }

                }
            }
            return stress;
        }

        private double CalculateUnconsolidatedPorePressure(double x, double z, SoilLayer2D soilLayer)
        {
            double stress = 0.0;
            if (WaterDefinition == WaterDefinitionOptions.WaterNet
                && z <= SoilProfileCalculation.PhreaticLine.GetZatX(x) + consolidationAccuracy)
            {
                // Only soil layer consolidators contribute, each with its degree times the weight
                // GetSoilLayerWeight gives for that layer at the point.
                foreach (var consolidator in ConsolidationMatrix.Consolidators)
                {
                    double consolidation = ConsolidationMatrix.GetConsolidation(consolidator, soilLayer);
                    if (Math.Abs(consolidation - maxConsolidationPercentage) > consolidationAccuracy)
                    {
                        double degreeOfConsolidation = 1 - consolidation / maxConsolidationPercentage;
                        if (consolidator is SoilLayer2D)
                        {
                            stress += degreeOfConsolidation * SoilProfileCalculation.GetSoilLayerWeight((SoilLayer2D)consolidator, x, z);
                        }
                    }
                }
            }
            return stress;
        }

        private bool Contains(List<double> values, double coordinate, double accuracy)
        {
            // Inclusive tolerance: a value exactly 1e-3 away counts as already present.
            return values.Any(p => Math.Abs(p - coordinate) <= accuracy);
        }

        private double[] GetDataValue(double x, double z)
        {
            Point2D coordinate = new Point2D(x, z);
            // The three parts are computed for the soil layer that contains the node.
            SoilLayer2D soilLayer = SoilProfileCalculation.SoilProfile.GetSoilLayer(coordinate);

            double[] values = new double[3];
            values[soilPorePressureIndex] = CalculateUnconsolidatedPorePressure(x, z, soilLayer);
            values[loadsPorePressureIndex] = CalculateUnconsolidatedPorePressureFromLoads(x, z, soilLayer);
            values[earthquakePorePressureIndex]= CalculateUnconsolidatedPorePressureFromEarthquake(x, z, soilLayer);
            return values;
        }

        private double GetTotalPorePressureUsingMesh(double x, double z)
        {
            // Without a mesh or a mesh phreatic line there is no water pressure, so the result is
            // 0.
            if (WaterMesh == null || WaterMesh.MeshPhreaticLine == null)
            {
                return 0;
            }

            double surfaceLevel = SoilProfileCalculation.SoilProfile.Geometry.SurfaceLine.GetZatX(x);
            double phreaticLevel = SoilStressHelperFunctions.DeterminePhreaticLevelAtX(x, WaterDefinition, WaterMesh.MeshPhreaticLine, surfaceLevel);
            // Points at or above the phreatic level determined from the mesh phreatic line get no
            // pore pressure.
            if (z >= phreaticLevel)
            {
                return 0;
            }

            double porePressure = WaterMesh.GetTotalPorePressureAt(x, z, 5.0E-5);
            // Above the soil surface (beyond 5e-5) and outside every mesh element, free water
            // pressure replaces the mesh value; any negative result is clamped to 0.
            if (SoilProfileCalculation.GetSurfaceLevel(x).IsLessThan(z, 5.0E-5)
                && WaterMesh.GetElementAt(x, z, 5.0E-5) == null)
            {
                porePressure = SoilProfileCalculation.GetFreeWaterPressure(x, z);
            }
            return Math.Max(porePressure, 0);
        }

        #endregion Private Methods
    }
}
