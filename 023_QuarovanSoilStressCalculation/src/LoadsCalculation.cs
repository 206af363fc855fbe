/*
 * Collects the external loads on a soil profile (line loads, uniform loads, trees on slopes and an
 * earthquake) and turns them into stresses at a point (x, z). Earthquake stresses scale the soil
 * weight or the hydrostatic pore pressure from SoilProfileCalculation by the quake factors. It
 * also lists the depths and horizontal positions where line and uniform loads have vertexes, and
 * reports whether the loads have no line loads and no distribution angles.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;

// ReSharper disable LoopCanBeConvertedToQuery

namespace Quarovan.SoilStress.Calculation
{
    using SoilStress.Data;
    public class LoadsCalculation
    {
        private const double degreeToRad = 0.017453292519943295;
        private SoilProfileCalculation soilProfileCalculation = new SoilProfileCalculation();
        private GeometryPointString surfaceLine = new GeometryPointString();
        private readonly List<LineLoad> lineLoads = new List<LineLoad>();
        private readonly List<UniformLoad> uniformLoads = new List<UniformLoad>();
        private readonly List<TreeOnSlope> treeOnSlopes = new List<TreeOnSlope>();

        private Earthquake earthquake = new Earthquake();

        public SoilProfileCalculation SoilProfileCalculation
        {
            get { return soilProfileCalculation; }
            set { soilProfileCalculation = value; }
        }

        public GeometryPointString SurfaceLine
        {
            get { return surfaceLine; }
            set { surfaceLine = value; }
        }

        public List<LineLoad> LineLoads
        {
            get { return lineLoads; }
        }

        public List<UniformLoad> UniformLoads
        {
            get { return uniformLoads; }
        }

        public List<TreeOnSlope> TreeOnSlopes
        {
            get { return treeOnSlopes; }
        }

        public Earthquake Earthquake
        {
            get { return earthquake; }
            set { earthquake = value; }
        }

        public double GetLoadPressure(UniformLoad load, double x, double z)
        {
            return load.GetStressAtPosition(x, z);
        }

        public double GetLoadPressure(LineLoad load, double x, double z)
        {
            return load.GetStressAtPosition(x, z);
        }

        /// <summary>
        /// A zero factor returns 0 at once, so the soil weight is not looked up.
        /// </summary>
        public double GetHorizontalEarthquakeStress(double x, double z)
        {
            // Horizontal earthquake soil stress.
            if (earthquake.HorizontalQuakeFactor != 0)
            {
                return earthquake.HorizontalQuakeFactor * soilProfileCalculation.GetSoilWeight(x, z);
            }
            return 0;
        }

        public double GetVerticalEarthquakeSoilStress(double x, double z)
        {
            // Vertical earthquake soil stress.
            if (earthquake.VerticalQuakeFactor != 0)
            {
                return earthquake.VerticalQuakeFactor * soilProfileCalculation.GetSoilWeight(x, z);
            }
            return 0;
        }

        /// <summary>
        /// Applies the vertical factor to the hydrostatic pore pressure below the surface instead
        /// of to the soil weight.
        /// </summary>
        public double GetEarthquakeWaterStress(double x, double z)
        {
            // Vertical earthquake water stress.
            if (earthquake.VerticalQuakeFactor != 0)
            {
                return earthquake.VerticalQuakeFactor * soilProfileCalculation.GetSubSoilHydrostaticPorePressure(x, z);
            }
            return 0;
        }
        public double GetEarthquakePressure(double x, double z)
        {
            // Vertical earthquake soil and water stress.
            return GetVerticalEarthquakeSoilStress(x, z) + GetEarthquakeWaterStress(x, z);
        }
        /// <summary>
        /// Sums every line and uniform load, the vertical earthquake soil stress and each non-null
        /// tree; the earthquake water stress is not part of this total. Empty lists add zero.
        /// </summary>
        public double GetPressure(double x, double z)
        {
            var stress = lineLoads.Sum(lineLoad => lineLoad.GetStressAtPosition(x, z));
            stress += uniformLoads.Sum(uniformLoad => uniformLoad.GetStressAtPosition(x, z));
            stress += GetVerticalEarthquakeSoilStress(x, z);
            foreach (var treeOnSlope in treeOnSlopes)
            {
                if (treeOnSlope == null) continue;
                stress += treeOnSlope.GetStressAtPosition(x, z);
            }
            return stress;
        }
        
        /// <summary>
        /// Turns each load vertex depth into one depth about 1E-4 above it and one below it. With
        /// vertexes 2 and 5 the result is 2.0001, 1.9999, 5.0001, 4.9999, which is not sorted
        /// overall.
        /// </summary>
        public double[] GetVerticalVerticesDiscontinuous(double x)
        {
            var vertices = GetVerticalVertexes(x);
            var list = new List<double>();
            foreach (var vertex in vertices)
            {
                list.Add(vertex + 9.999999999999999E-05);
                list.Add(vertex - 9.999999999999999E-05);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Gives each line and uniform load a start point 1E-3 above the surface at x and the
        /// downward direction (0, -1), and collects the z of the vertexes they return; trees are
        /// not asked. SortedSet drops duplicate depths and yields them in ascending order.
        /// </summary>
        public double[] GetVerticalVertexes(double x)
        {
            var resultSet = new SortedSet<double>();
            var vVec = new Point2D(0, -1);
            var surfZ = this.surfaceLine.GetZatX(x);
            foreach (var point in this.lineLoads.Select(load => load.GetVertexes(new Point2D(x, surfZ + 1e-3), vVec)).SelectMany(points => points))
            {
                resultSet.Add(point.Z);
            }
            foreach (var point in this.UniformLoads.Select(load => load.GetVertexes(new Point2D(x, surfZ + 1e-3), vVec)).SelectMany(points => points))
            {
                resultSet.Add(point.Z);
            }
            return resultSet.ToArray();
        }

        /// <summary>
        /// Gives each line and uniform load a start point at the surface line's smallest x and
        /// depth z and the direction (1, 0), and collects the x of the returned vertexes, sorted
        /// and without duplicates.
        /// </summary>
        public double[] GetHorizontalVertexes(double z)
        {
            var resultSet = new SortedSet<double>();
            var minX = surfaceLine.GetMinX();
            var hVec = new Point2D(1, 0);
            foreach (var point in this.lineLoads.Select(load => load.GetVertexes(new Point2D(minX, z), hVec)).SelectMany(points => points))
            {
                resultSet.Add(point.X);
            }
            foreach (var point in this.UniformLoads.Select(load => load.GetVertexes(new Point2D(minX, z), hVec)).SelectMany(points => points))
            {
                resultSet.Add(point.X);
            }
            return resultSet.ToArray();
        }

        /// <summary>
        /// Returns false when there is any line load, any uniform load with a nonzero distribution
        /// angle, or any non-null tree with a nonzero angle of distribution; with no loads at all
        /// it returns true.
        /// </summary>
        public bool AreLoadsInterpolatable()
        {
            if (lineLoads.Count > 0) return false;
            if (uniformLoads.Any(p => p.DistributionAngle != 0)) return false;
            if (treeOnSlopes.Any(p => p != null && p.AngleOfDistribution != 0)) return false;
            return true;
        }
    }
}
