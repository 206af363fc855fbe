/*
 * Collects the surface loads (line loads, uniform loads, trees on slope) and an earthquake
 * definition, and turns them into stress values at a point (x, z). Load stresses come from each
 * load's own GetStressAtPosition. The earthquake terms scale the soil weight or the hydrostatic
 * pore pressure from the shared SoilProfileCalculation by the quake factors. GetPressure adds
 * these into one vertical stress, and the vertex methods collect the sorted z or x levels where
 * the load geometry changes along a vertical or horizontal line. AreLoadsInterpolatable tells the
 * pore pressure code whether load results may be read from a grid.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.SoilStress.Data;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Calculation
{
    public class LoadsCalculation
    {
        #region Public Properties

        public List<LineLoad> LineLoads { get; } = new List<LineLoad>();

        public List<UniformLoad> UniformLoads { get; } = new List<UniformLoad>();

        /// <summary>
        /// Entries may be null: GetPressure and AreLoadsInterpolatable skip null trees, while
        /// entries of the two load lists are used without a null check.
        /// </summary>
        public List<TreeOnSlope> TreeOnSlopes { get; } = new List<TreeOnSlope>();

        /// <summary>
        /// Supplies the soil weight and hydrostatic pore pressure that every earthquake result is
        /// scaled from.
        /// </summary>
        public SoilProfileCalculation SoilProfileCalculation { get; set; } = new SoilProfileCalculation();

        /// <summary>
        /// Gets or sets the surface line.
        /// </summary>
        /// <value>
        /// The surface line.
        /// </value>
        public GeometryPointString SurfaceLine { get; set; } = new GeometryPointString();

        /// <summary>
        /// Gets or sets the earthquake.
        /// </summary>
        /// <value>
        /// The earthquake.
        /// </value>
        public Earthquake Earthquake { get; set; } = new Earthquake();

        #endregion

        #region Public methdods

        #region Load pressure

        /// <summary>
        /// Gets the load pressure at the <paramref name="x"/> and <paramref name="z"/> point in this instance.
        /// </summary>
        /// <returns></returns>
        public double GetLoadPressure(UniformLoad load, double x, double z)
        {
            return load.GetStressAtPosition(x, z);
        }

        /// <summary>
        /// Typed overloads let a caller that has already checked a consolidator's type pass it
        /// straight to that load's own stress distribution.
        /// </summary>
        public double GetLoadPressure(LineLoad load, double x, double z)
        {
            return load.GetStressAtPosition(x, z);
        }

        #endregion

        #region Earthquake

        /// <summary>
        /// Gets the earthquake stress at the <paramref name="x"/> and <paramref name="z"/> point in this instance.
        /// </summary>
        /// <param name="x"> The x-coordinate.</param>
        /// <param name="z"> The z-coordinate.</param>
        /// <returns></returns>
        public double GetHorizontalEarthquakeStress(double x, double z)
        {
            // A zero factor returns 0 without querying the soil profile; otherwise, for example,
            // factor 0.1 on a soil weight of 200 gives 20.
            if (Earthquake.HorizontalQuakeFactor != 0)
            {
                return Earthquake.HorizontalQuakeFactor * SoilProfileCalculation.GetSoilWeight(x, z);
            }
            return 0;
        }

        public double GetVerticalEarthquakeSoilStress(double x, double z)
        {
            if (Earthquake.VerticalQuakeFactor != 0)
            {
                return Earthquake.VerticalQuakeFactor * SoilProfileCalculation.GetSoilWeight(x, z);
            }
            return 0;
        }

        /// <summary>
        /// Uses the vertical quake factor, not a separate water factor, on the hydrostatic pore
        /// pressure under the soil.
        /// </summary>
        public double GetEarthquakeWaterStress(double x, double z)
        {
            if (Earthquake.VerticalQuakeFactor != 0)
            {
                return Earthquake.VerticalQuakeFactor * SoilProfileCalculation.GetSubSoilHydrostaticPorePressure(x, z);
            }
            return 0;
        }

        /// <summary>
        /// Vertical soil part plus water part only; the horizontal earthquake stress is not part of
        /// this sum.
        /// </summary>
        public double GetEarthquakePressure(double x, double z)
        {
            return GetVerticalEarthquakeSoilStress(x, z) + GetEarthquakeWaterStress(x, z);
        }

        #endregion

        /// <summary>
        /// Gets the combined load pressures at the <paramref name="x"/> and <paramref name="z"/> point in this instance.
        /// </summary>
        /// <param name="x">x-coordinate</param>
        /// <param name="z">z-coordinate</param>
        /// <returns></returns>
        public double GetPressure(double x, double z)
        {
            // Total vertical load stress: every line and uniform load, the vertical earthquake
            // soil stress (not its water part) and each non-null tree.
            double stress = LineLoads.Sum((lineLoad) => lineLoad.GetStressAtPosition(x, z));
            stress += UniformLoads.Sum((uniformLoad) => uniformLoad.GetStressAtPosition(x, z));
            stress += GetVerticalEarthquakeSoilStress(x, z);

            foreach (TreeOnSlope treeOnSlope in TreeOnSlopes)
            {
                if (treeOnSlope != null)
                {
                    stress += treeOnSlope.GetStressAtPosition(x, z);
                }
            }

            return stress;
        }

        /// <summary>
        /// Each vertex becomes two points 1e-4 above and below it, so results are sampled on both
        /// sides of a jump rather than on it; vertex -2.0 gives -1.9999 then -2.0001, and pairs
        /// keep the ascending vertex order.
        /// </summary>
        public double[] GetVerticalVerticesDiscontinuous(double x)
        {
            double[] verticalVertexes = GetVerticalVertexes(x);
            List<double> discontinuousVertexes = new List<double>();
            foreach (double vertex in verticalVertexes)
            {
                discontinuousVertexes.Add(vertex + 1.0E-4);
                discontinuousVertexes.Add(vertex - 1.0E-4);
            }

            return discontinuousVertexes.ToArray();
        }

        public double[] GetVerticalVertexes(double x)
        {
            // SortedSet drops exactly equal levels and returns them ascending; near-equal levels
            // both stay.
            SortedSet<double> soilGeometryPoints = new SortedSet<double>();

            Point2D vVec = new Point2D(0, -1);
            // The downward search (direction 0, -1) starts 0.001 above the surface level at x, so
            // it begins just above the ground rather than on it.
            double surfaceLevelXAccuracyOffset = SurfaceLine.GetZatX(x) + 0.001;
            foreach (double loadPoint in LineLoads.Select((load) => load.GetVertexes(new Point2D(x, surfaceLevelXAccuracyOffset), vVec))
                                                .SelectMany((points) => points)
                                                .Select(p => p.Z))
            {
                soilGeometryPoints.Add(loadPoint);
            }


            foreach (double loadPoint in UniformLoads.Select((load) => load.GetVertexes(new Point2D(x, surfaceLevelXAccuracyOffset), vVec))
                                                    .SelectMany((points) => points)
                                                    .Select(p => p.Z))
            {
                soilGeometryPoints.Add(loadPoint);
            }

            return soilGeometryPoints.ToArray();
        }

        public double[] GetHorizontalVertexes(double z)
        {
            SortedSet<double> soilGeometryPoints = new SortedSet<double>();

            // The horizontal search starts at the leftmost x of the surface line and runs in +x at
            // depth z; only the X of each returned point is kept.
            double minX = SurfaceLine.GetMinX();
            Point2D hVec = new Point2D(1, 0);

            foreach (double loadPoint in LineLoads.Select((load) => load.GetVertexes(new Point2D(minX, z), hVec))
                                                .SelectMany((points) => points)
                                                .Select(p => p.X))
            {
                soilGeometryPoints.Add(loadPoint);
            }


            foreach (double loadPoint in UniformLoads.Select((load) => load.GetVertexes(new Point2D(minX, z), hVec))
                                                    .SelectMany((points) => points)
                                                    .Select(p => p.X))
            {
                soilGeometryPoints.Add(loadPoint);
            }

            return soilGeometryPoints.ToArray();
        }

        /// <summary>
        /// Grid interpolation is allowed only when there are no line loads and every uniform load
        /// and non-null tree has a zero distribution angle; empty lists give true.
        /// </summary>
        public bool AreLoadsInterpolatable()
        {
            if (LineLoads.Count > 0) return false;
            if (UniformLoads.Any(p => p.DistributionAngle != 0)) return false;

            if (TreeOnSlopes.Any(p => p != null && p.AngleOfDistribution != 0)) return false;

            return true;
        }

        #endregion
    }
}
