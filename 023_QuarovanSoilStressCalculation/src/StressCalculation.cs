/*
 * Answers soil stress queries at a point (x, z) by handing them to a set of sub-calculations. It
 * also builds stress lines by sampling a StressPoint at every breakpoint those sub-calculations
 * report. The constructor wires the last stress model into one soil profile, loads, hydraulic,
 * pore pressure and uplift calculation, and these share the same soil profile and hydraulic
 * instances. Every model, earlier ones included, adds a yield-stress stage to a single shear
 * strength calculation. Breakpoint lists are cached: vertical ones per exact x, horizontal ones
 * for the most recent z only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.SoilStress.Data;

namespace Quarovan.SoilStress.Calculation
{
    public class StressCalculation
    {
        /// <summary>
        /// These are set only from the last stress model and stay null when no model is passed, so
        /// the constructor needs at least one model before any query can run.
        /// </summary>
        private SoilProfileCalculation soilProfileCalculation;
        private LoadsCalculation loadsCalculation;
        private HydraulicPressureCalculation hydraulicPressureCalculation;
        private PorePressureCalculation porePressureCalculation;
        private ShearStrengthCalculation shearStrengthCalculation;
        private UpliftCalculation upliftCalculation;
        /// <summary>
        /// Merged vertical breakpoints keyed by the exact x passed in; entries are added and never
        /// removed, so each distinct x queried keeps its array for the object's lifetime.
        /// </summary>
        private Dictionary<double, double[]> verticalVertexes = new Dictionary<double, double[]>();
        /// <summary>
        /// Merged horizontal breakpoints for the single level held in horizontalVertexesLevel; a
        /// query at another z replaces both.
        /// </summary>
        private double[] horizontalVertexes;
        private double horizontalVertexesLevel;

        public StressCalculation(params StressModel[] stressModels)
        {
            // Created before the loop because every model, not only the last, adds a yield-stress
            // stage to it, in array order.
            shearStrengthCalculation = new ShearStrengthCalculation();
            foreach (StressModel stressModel in stressModels)
            {
                // The last array element, matched with ==, supplies the profile, water, loads and
                // consolidation data; earlier elements only contribute stages.
                if (stressModel == stressModels[stressModels.Length - 1])
                {
                    soilProfileCalculation = new SoilProfileCalculation();
                    soilProfileCalculation.SoilProfile = stressModel.SoilProfile;
                    // A model without a waternet leaves the phreatic line null and the water unit
                    // weight at 0.
                    soilProfileCalculation.PhreaticLine = stressModel.Waternet != null ? stressModel.Waternet.PhreaticLine : null;
                    soilProfileCalculation.UnitWeightWater = stressModel.Waternet != null ? stressModel.Waternet.UnitWeightWater : 0.0;
                    loadsCalculation = new LoadsCalculation();
                    loadsCalculation.SoilProfileCalculation = soilProfileCalculation;
                    // SoilProfile and its Geometry are dereferenced here and below, so the last
                    // model must carry both.
                    loadsCalculation.SurfaceLine = stressModel.SoilProfile.Geometry.SurfaceLine;
                    loadsCalculation.LineLoads.AddRange(stressModel.LineLoads);
                    loadsCalculation.UniformLoads.AddRange(stressModel.UniformLoads);
                    loadsCalculation.TreeOnSlopes.AddRange(stressModel.TreeOnSlopes);
                    loadsCalculation.Earthquake = stressModel.Earthquake;
                    hydraulicPressureCalculation = new HydraulicPressureCalculation();
                    hydraulicPressureCalculation.Waternet = stressModel.Waternet;
                    hydraulicPressureCalculation.SurfaceLine = stressModel.SoilProfile.Geometry.SurfaceLine;
                    hydraulicPressureCalculation.Bottom = stressModel.SoilProfile.Geometry.Bottom;
                    porePressureCalculation = new PorePressureCalculation();
                    porePressureCalculation.SoilProfileCalculation = soilProfileCalculation;
                    porePressureCalculation.LoadsCalculation = loadsCalculation;
                    porePressureCalculation.HydraulicPressureCalculation = hydraulicPressureCalculation;
                    porePressureCalculation.ConsolidationMatrix = stressModel.ConsolidationMatrix;
                    upliftCalculation = new UpliftCalculation();
                    upliftCalculation.SoilProfileCalculation = soilProfileCalculation;
                    upliftCalculation.HydraulicPressureCalculation = hydraulicPressureCalculation;
                    // The shear strength calculation reads the same shared instances as the pore
                    // pressure and uplift calculations, so all of them see one soil profile and
                    // one hydraulic field.
                    shearStrengthCalculation.SoilProfileCalculation = soilProfileCalculation;
                    shearStrengthCalculation.HydraulicPressureCalculation = hydraulicPressureCalculation;
                    shearStrengthCalculation.PorePressureCalculation = porePressureCalculation;
                    shearStrengthCalculation.UpliftCalculation = upliftCalculation;
                    // Uplift factors are stored sorted ascending by UpliftFactor.
                    shearStrengthCalculation.UpliftFactors.AddRange(stressModel.UpliftFactors.OrderBy(m => m.UpliftFactor));
                    // Only this final stage gets the soil profile and pore pressure calculations;
                    // earlier stages below are built with null for both.
                    YieldStressCalculation yieldStressCalculation = new YieldStressCalculation(stressModel, soilProfileCalculation, porePressureCalculation);
                    shearStrengthCalculation.YieldStressCalculations.Add(yieldStressCalculation);
                }
                else
                {
                    YieldStressCalculation yieldStressCalculation = new YieldStressCalculation(stressModel, null, null);
                    shearStrengthCalculation.YieldStressCalculations.Add(yieldStressCalculation);
                }
            }
        }

        public double GetSoilWeight(double x, double z)
        {
            return soilProfileCalculation.GetSoilWeight(x, z);
        }

        public SoilProperties GetSoil(double x, double z)
        {
            return soilProfileCalculation.GetSoil(x, z);
        }

        public double GetFreeWaterPressure(double x, double z)
        {
            return soilProfileCalculation.GetFreeWaterPressure(x, z);
        }

        public double GetSubSoilHydrostaticPorePressure(double x, double z)
        {
            return soilProfileCalculation.GetSubSoilHydrostaticPorePressure(x, z);
        }

        public double GetCenterOfGravity(double x, double z)
        {
            return soilProfileCalculation.GetCenterOfGravity(x, z);
        }

        public double GetLoadsPressure(double x, double z)
        {
            return loadsCalculation.GetPressure(x, z);
        }

        public double GetHorizontalEarthquakeSoilStress(double x, double z)
        {
            return loadsCalculation.GetHorizontalEarthquakeStress(x, z);
        }

        public double GetVerticalEarthquakeSoilStress(double x, double z)
        {
            return loadsCalculation.GetVerticalEarthquakeSoilStress(x, z);
        }

        public double GetHydraulicPorePressure(double x, double z)
        {
            return hydraulicPressureCalculation.GetPorePressure(x, z);
        }

        public double GetUnconsolidatedPorePressure(double x, double z)
        {
            return porePressureCalculation.GetUnconsolidatedPorePressure(x, z);
        }

        public double GetUnconsolidatedPorePressureFromLoads(double x, double z)
        {
            return porePressureCalculation.GetUnconsolidatedPorePressureFromLoads(x, z);
        }

        public double GetUnconsolidatedPorePressureFromEarthquake(double x, double z)
        {
            return porePressureCalculation.GetUnconsolidatedPorePressureFromEarthquake(x, z);
        }

        public double GetExcessPorePressure(double x, double z)
        {
            return porePressureCalculation.GetExcessPorePressure(x, z);
        }

        public double GetTotalStress(double x, double z)
        {
            return porePressureCalculation.GetTotalStress(x, z);
        }

        public double GetTotalPorePressure(double x, double z)
        {
            return porePressureCalculation.GetTotalPorePressure(x, z);
        }

        public double GetCalcTotalPorePressure(double x, double z)
        {
            return porePressureCalculation.GetCalcTotalPorePressure(x, z);
        }

        /// <summary>
        /// Raw ratio from the uplift calculation, unlike GetUpliftReductionFactor, which asks the
        /// shear strength calculation instead.
        /// </summary>
        public double GetUpliftFactor(double x, double z)
        {
            return upliftCalculation.GetUpliftFactor(x, z);
        }

        public double GetUpliftReductionFactor(double x, double z)
        {
            return shearStrengthCalculation.GetUpliftFactor(x, z);
        }

        public double GetEffectiveStress(double x, double z)
        {
            return porePressureCalculation.GetEffectiveStress(x, z);
        }

        /// <summary>
        /// Largest yield stress over all stages, with no limit applied.
        /// </summary>
        public double GetYieldStress(double x, double z)
        {
            return shearStrengthCalculation.GetMaxYieldStressFromStages(x, z, LimitType.None);
        }

        public double GetPOP(double x, double z)
        {
            return shearStrengthCalculation.GetPOP(x, z);
        }

        public double GetOCR(double x, double z)
        {
            return shearStrengthCalculation.GetOCR(x, z);
        }

        public double GetCalcCohesion(double x, double z, double upliftFactor, double currentEffectiveStress, out double cohesion, LimitType limitType = LimitType.None)
        {
            return shearStrengthCalculation.GetCalcCohesion(x, z, upliftFactor, currentEffectiveStress, out cohesion, limitType);
        }

        public double GetCalcFriction(double x, double z, double upliftFactor, out double phiOutput, LimitType limitType = LimitType.None)
        {
            return shearStrengthCalculation.GetCalcFriction(x, z, upliftFactor, out phiOutput, limitType);
        }

        public double GetCalcDilatancy(double x, double z, double upliftFactor)
        {
            return shearStrengthCalculation.GetCalcDilatancy(x, z, upliftFactor);
        }

        public double GetShearStrength(double cohesion, double frictionAngle, double normalStress)
        {
            return shearStrengthCalculation.GetShearStrength(cohesion, frictionAngle, normalStress);
        }

        /// <summary>
        /// Points come in ascending z and go through a duplicate pass and then a clipping pass.
        /// </summary>
        public StressPoint[] GetVerticalStressLine(double x)
        {
            var vertexes = GetVerticalVertexes(x);
            var points = vertexes.Select(p => GetStressPoint(x, p)).ToList();
            double surfaceLevel = soilProfileCalculation.GetSurfaceLevel(x);
            double bottom = soilProfileCalculation.SoilProfile.Geometry.Bottom;
            double phreaticLevel = soilProfileCalculation.GetPhreaticLevel(x);
            // Walks downward so each removal leaves unvisited indexes unchanged; the survivor is
            // then compared with its next lower neighbour, so a run of equal points collapses to
            // one.
            for (int i = points.Count - 1; i > 0; i--)
            {
                if (points[i].HasSameValues(points[i - 1]))
                {
                    // Of two equal neighbours, the upper one (i) is kept when its z is a 3-decimal
                    // value or the surface level; otherwise the lower one is kept. Example: equal
                    // points at z -2.0 and -1.2345678 drop -1.2345678, and equal points at
                    // -1.2345678 and -1.0 also drop -1.2345678.
                    if (points[i].Z.AlmostEquals(Math.Round(points[i].Z, 3), 1E-06) || points[i].Z.AlmostEquals(surfaceLevel, 1E-06))
                    {
                        points.RemoveAt(i - 1);
                    }
                    else
                    {
                        points.RemoveAt(i);
                    }
                }
            }

            for (int i = points.Count - 1; i > -1; i--)
            {
                // Clips to the band from the bottom up to the higher of surface and phreatic
                // level, with 1E-06 tolerance on each side, so points in free water above a
                // submerged surface stay.
                if (points[i].Z - Math.Max(surfaceLevel, phreaticLevel) > 1E-06 ||
                    points[i].Z - bottom < -1E-06)
                {
                    points.RemoveAt(i);
                }
            }

            return points.ToArray();
        }

        /// <summary>
        /// The same array instance is returned for repeated calls with the same x, so changes made
        /// to it persist in the cache.
        /// </summary>
        public double[] GetVerticalVertexes(double x)
        {
            if (!verticalVertexes.ContainsKey(x))
            {
                var vertexes = new List<double>();
                vertexes.AddRange(soilProfileCalculation.GetVerticalVertexes(x));
                vertexes.AddRange(hydraulicPressureCalculation.GetVerticalVertexes(x));
                vertexes.AddRange(loadsCalculation.GetVerticalVerticesDiscontinuous(x));
                vertexes.AddRange(porePressureCalculation.GetVerticalVertexesDiscontinuous(x));
                vertexes.AddRange(shearStrengthCalculation.GetVerticalVertexesDiscontinuous(x));
                // Rounding to 9 decimals before Distinct merges levels that differ only by
                // floating-point noise; for example, 1.0000000001 and 1.0 become one 1.0.
                vertexes = vertexes.Select(p => Math.Round(p, 9)).ToList();
                vertexes.Sort();
                vertexes = vertexes.Distinct().ToList();
                verticalVertexes[x] = vertexes.ToArray();
            }

            return verticalVertexes[x];
        }

        /// <summary>
        /// Points come in ascending x, one per merged horizontal breakpoint, with no duplicate
        /// removal or clipping, unlike the vertical line.
        /// </summary>
        public StressPoint[] GetHorizontalStressLine(double z)
        {
            // This local shadows the cache field of the same name and receives the cached array
            // itself.
            double[] horizontalVertexes = GetHorizontalVertexes(z);
            StressPoint[] stressPoints = horizontalVertexes.Select(p => GetStressPoint(p, z)).ToArray();
            return stressPoints;
        }

        /// <summary>
        /// The array is cached for the last exact z only, since the loads and shear strength parts
        /// depend on z.
        /// </summary>
        public double[] GetHorizontalVertexes(double z)
        {
            // The null test is needed because the level field starts at 0, so a first query at z =
            // 0 would otherwise return the unset null array.
            if (horizontalVertexes == null || horizontalVertexesLevel != z)
            {
                var vertexes = new List<double>();
                vertexes.AddRange(soilProfileCalculation.GetHorizontalVertexes());
                vertexes.AddRange(hydraulicPressureCalculation.GetHorizontalVertexes());
                vertexes.AddRange(loadsCalculation.GetHorizontalVertexes(z));
                vertexes.AddRange(porePressureCalculation.GetHorizontalVertexes());
                vertexes.AddRange(shearStrengthCalculation.GetHorizontalVertexes(z));
                // Unlike the vertical list, these values are not rounded, so x values differing by
                // tiny amounts stay separate.
                vertexes.Sort();
                vertexes = vertexes.Distinct().ToList();
                horizontalVertexes = vertexes.ToArray();
                horizontalVertexesLevel = z;
            }

            return horizontalVertexes;
        }

        public Point2D[] GetVertexPoints()
        {
            return shearStrengthCalculation.GetVertexPoints();
        }

        /// <summary>
        /// Fills every StressPoint field by calling the public query methods at (x, z).
        /// </summary>
        private StressPoint GetStressPoint(double x, double z)
        {
            StressPoint p = new StressPoint();
            p.X = x;
            p.Z = z;
            p.SoilWeight = GetSoilWeight(x, z);
            p.EffectiveStress = GetEffectiveStress(x, z);
            p.TotalStress = GetTotalStress(x, z);
            p.ExcessPorePressure = GetExcessPorePressure(x, z);
            p.HydraulicPorePressure = GetHydraulicPorePressure(x, z);
            // TotalPorePressure takes the calc variant, not GetTotalPorePressure.
            p.TotalPorePressure = GetCalcTotalPorePressure(x, z);
            p.LoadsPressure = GetLoadsPressure(x, z);
            // The uplift reduction factor is computed once and shared by the cohesion and friction
            // calls.
            double upliftFactor = GetUpliftReductionFactor(x, z);
            double limitCohesion;
            // Cohesion depends on the effective stress just stored, so that assignment must come
            // first; the limit cohesion and phi outputs are discarded.
            p.Cohesion = GetCalcCohesion(x, z, upliftFactor, p.EffectiveStress, out limitCohesion);
            double phi;
            p.FrictionAngle = GetCalcFriction(x, z, upliftFactor, out phi);
            p.YieldStress = GetYieldStress(x, z);
            return p;
        }
    }
}
