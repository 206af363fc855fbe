using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.SoilStress.Data;

namespace Quarovan.SoilStress.Calculation
{
    /// <summary>
    /// Executes the calculation within soilstress.
    /// </summary>
    public class StressCalculation
    {    
        private readonly ShearStrengthCalculation shearStrengthCalculation;
        private readonly double minimumEffectiveStress;
        
        private SoilProfileCalculation soilProfileCalculation;        
        private LoadsCalculation loadsCalculation;
        private HydraulicPressureCalculation hydraulicPressureCalculation;
        private PorePressureCalculation porePressureCalculation;
        private UpliftCalculation upliftCalculation;        
        private YieldStressCalculation yieldStressCalculation;

        /// <summary>
        /// Caches merged vertexes per exact x value, so x values that differ only by rounding get
        /// separate entries. The isYieldStressFieldRelevant flag is not part of the key, so the
        /// first call for an x decides whether yield stress vertexes are included for every later
        /// call.
        /// </summary>
        private readonly Dictionary<double, VerticalVertex[]> verticalVertexes = new Dictionary<double, VerticalVertex[]>();

        /// <summary>
        ///Constructor for Stressmodel, which initializes all underlying functions.  
        /// </summary>
        /// <param name="minimumEffectiveStress">The minimum effective stress in the calculation.</param>
        /// <param name="stressModels">The porestresses for various stages, data to be used</param>
        public StressCalculation(double minimumEffectiveStress, params StressModel[] stressModels)
        {
            this.minimumEffectiveStress = minimumEffectiveStress;

            if (shearStrengthCalculation == null)
            {
                shearStrengthCalculation = new ShearStrengthCalculation();
            }

            // Earlier stages only register a yield stress calculation. Only the last model builds
            // the calculations that the getters use. With an empty array nothing is built, and
            // those getters throw a NullReferenceException.
            foreach (StressModel stressModel in stressModels)
            {  
                // The last stage is recognised by reference equality with the final array element.
                if (stressModel == stressModels[stressModels.Length - 1])
                {
                    StressCalculationForLastStage(stressModel);
                }
                else
                {
                    // Each earlier stage builds its own profile, loads and pore pressure
                    // calculations from its own model, independent of the last stage.
                    var yieldStressCalc = new YieldStressCalculation(stressModel);
                    shearStrengthCalculation.YieldStressCalculations.Add(yieldStressCalc);
                }
            }
        }


        /// <summary>
        /// Gets the soil weight.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns>The value of soil weight on the given point.</returns>
        public double GetSoilWeight(double x, double z)
        {
            return soilProfileCalculation.GetSoilWeight(x, z);
        }

        /// <summary>
        /// Gets the soil concerned for the point specified.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns>The soil concerned for the point specified</returns>
        public SoilProperties GetSoil(double x, double z)
        {
            return soilProfileCalculation.GetSoil(x, z);
        }

        /// <summary>
        /// Gets the free water pressure.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns>The value of the FWP for the given location.</returns>
        public double GetFreeWaterPressure(double x, double z)
        {
            return soilProfileCalculation.GetFreeWaterPressure(x, z);
        }

        /// <summary>
        /// Gets the sub soil hydrostatic pore pressure.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns>The value of sub soil hydrostatic pore pressure on the given point.</returns>
        public double GetSubSoilHydrostaticPorePressure(double x, double z)
        {
            return soilProfileCalculation.GetSubSoilHydrostaticPorePressure(x, z);
        }

        /// <summary>
        /// Gets the center of gravity.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns>The center of gravity for a given location.</returns>
        public double GetCenterOfGravity(double x, double z)
        {
            return soilProfileCalculation.GetCenterOfGravity(x, z);
        }

        /// <summary>
        /// Gets the loads pressure.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns>The value of the loadspressure for the given location.</returns>
        public double GetLoadsPressure(double x, double z)
        {
            return loadsCalculation.GetPressure(x, z);
        }

        /// <summary>
        /// Gets the horizontal soil stress due to earthquake load for the given location.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns>The value of the earthquake results in a horizontal soil stress from earthquakes.</returns>
        public double GetHorizontalEarthquakeSoilStress(double x, double z)
        {
            return loadsCalculation.GetHorizontalEarthquakeStress(x, z);
        }

        /// <summary>
        /// Gets the vertical earthquake soil stress.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns>The value of the vertical soil stress from earthquakes.</returns>
        public double GetVerticalEarthquakeSoilStress(double x, double z)
        {
            return loadsCalculation.GetVerticalEarthquakeSoilStress(x, z);
        }

        /// <summary>
        /// Gets the hydraulic pore pressure.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns>The value of the free waterpressure on the given point.</returns>
        public double GetHydraulicPorePressure(double x, double z)
        {
            return hydraulicPressureCalculation.GetPorePressure(x, z);
        }

        /// <summary>
        /// Gets the unconsolidated pore pressure.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns>The value of the unconsolidated porepressure for the given locatino.</returns>
        public double GetUnconsolidatedPorePressure(double x, double z)
        {
            return porePressureCalculation.GetUnconsolidatedPorePressure(x, z);
        }

        /// <summary>
        /// Gets the unconsolidated pore pressure from loads.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns>The value of the unconsolidated porepressure from loads for the given locatino.</returns>
        public double GetUnconsolidatedPorePressureFromLoads(double x, double z)
        {
            return porePressureCalculation.GetUnconsolidatedPorePressureFromLoads(x, z);
        }

        /// <summary>
        /// Gets the unconsolidated pore pressure from earthquake.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns>The value of the unconsolidated porepressure from earthquake for the given locatino.</returns>
        public double GetUnconsolidatedPorePressureFromEarthquake(double x, double z)
        {
            return porePressureCalculation.GetUnconsolidatedPorePressureFromEarthquake(x, z);
        }

        /// <summary>
        /// Gets the excess pore pressure.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns>The value of the excess pore pressure for the location.</returns>
        public double GetExcessPorePressure(double x, double z)
        {
            return porePressureCalculation.GetExcessPorePressure(x, z);
        }

        /// <summary>
        /// Gets the total stress.
        /// Total stress is negative below phreatic surface, Therefore a maximum value is determined from 1m from the surfacelevel downwards.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <param name="isCorrectedForNegativeValue">True if corrected.</param>
        /// <returns>The totalstress</returns>
        public double GetTotalStress(double x, double z, bool isCorrectedForNegativeValue = true)
        {
            return porePressureCalculation.GetTotalStress(x, z, isCorrectedForNegativeValue);
        }

        /// <summary>
        /// Gets the total pore pressure.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns>The total pore pressure.</returns>
        public double GetTotalPorePressure(double x, double z)
        {
            return porePressureCalculation.GetTotalPorePressure(x, z);
        }

        /// <summary>
        /// Gets the calculation total pore pressure.
        /// Is based on a Mohr-Coulomb criterion for the effective stress.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns>The calculation total pore pressure.</returns>
        public double GetCalcTotalPorePressure(double x, double z)
        {
            // The minimum effective stress is pushed in before every query because the pore
            // pressure calculation is created without it.
            porePressureCalculation.MinimumEffectiveStress = minimumEffectiveStress;
            return porePressureCalculation.GetCalcTotalPorePressure(x, z);
        }

        /// <summary>
        /// Gets the uplift factor.
        /// This factor cannot be negative, because soil weight is always positive, FWP cannot be negative and the net porepressure cannot be negative either.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns>The uplift factor for the specified location</returns>
        public double GetUpliftFactor(double x, double z)
        {
            return upliftCalculation.GetUpliftFactor(x, z);
        }

        /// <summary>
        ///     Gets the uplift reduction factor.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns>The uplift reduction factor for the specified location</returns>
        public double GetUpliftReductionFactor(double x, double z)
        {
            // This comes from the shear strength calculation and its sorted UpliftFactors table,
            // not from the plain uplift ratio returned by GetUpliftFactor.
            return shearStrengthCalculation.GetUpliftFactor(x, z);
        }

        /// <summary>
        /// Gets the effective stress on the given location.
        /// Effective stress cannot be negative.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns>The effective stress on the given location</returns>
        public double GetEffectiveStress(double x, double z)
        {
            return porePressureCalculation.GetEffectiveStress(x, z);
        }

        /// <summary>
        /// Gets the yield stress.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns>The yield stress on the given location</returns>
        public double GetYieldStress(double x, double z)
        {
            // Maximum over all registered stages, including the last stage, which is added after
            // the earlier ones.
            return shearStrengthCalculation.GetMaxYieldStressFromStages(x, z, LimitType.None);
        }

        /// <summary>
        ///     Gets the POP on the given location.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns>The POP on the given location</returns>
        public double GetPOP(double x, double z)
        {
            return shearStrengthCalculation.GetPop(x, z);
        }

        /// <summary>
        /// Gets the OCR on the given location.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <returns>The OCR on the given location</returns>
        public double GetOCR(double x, double z)
        {
            return shearStrengthCalculation.GetOcr(x, z);
        }

        /// <summary>
        /// Gets the calc cohesion.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <param name="upliftFactor">The uplift factor.</param>
        /// <param name="suInput">The su input.</param>
        /// <param name="limitType">Specifies whether the calculation of a property should be done in a timely manner or with a variation based on the standard deviation.</param>
        /// <returns>The cohesion where calculated.</returns>
        public double GetCalcCohesion(double x, double z, double upliftFactor, out double suInput, LimitType limitType = LimitType.None)
        {            
            // The effective stress of the last stage is passed in, so the shear strength uses the
            // current stresses.
            double effectiveStress = GetEffectiveStress(x, z);            
            return shearStrengthCalculation.GetCalcCohesion(x, z, upliftFactor, effectiveStress, out suInput, limitType);
        }

        /// <summary>
        /// Gets the calc friction angle.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <param name="upliftFactor">The uplift factor.</param>
        /// <param name="limitType">Specifies whether the calculation of a property should be done in a timely manner or with a variation based on the standard deviation.</param>
        /// <returns>The friction angle where calculated.</returns>
        public double GetCalcFriction(double x, double z, double upliftFactor, LimitType limitType = LimitType.None)
        {            
            double effectiveStress = GetEffectiveStress(x, z);            
            return shearStrengthCalculation.GetCalcFriction(x, z, upliftFactor, effectiveStress, limitType);
        }

        /// <summary>
        /// Gets the shear strength from sigma tau table.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <param name="sigmaTauTable">The sigma tau table.</param>
        /// <param name="tauMultiplier">The tau multiplier.</param>
        /// <param name="limitType">Specifies whether the calculation of a property should be done in a timely manner or with a variation based on the standard deviation.</param>
        /// <returns>The shearstrength for the material at the given location.</returns>
        public double GetShearStrengthFromSigmaTauTable(double x, double z, out SigmaTauTable sigmaTauTable, out double tauMultiplier, LimitType limitType = LimitType.None)
        {
            double effectiveStress = GetEffectiveStress(x, z);            
            return shearStrengthCalculation.GetShearStrengthFromSigmaTauTable(x, z, effectiveStress, out sigmaTauTable, out tauMultiplier, limitType);
        }

        /// <summary>
        /// Gets the shear strength.
        /// </summary>
        /// <param name="cohesion">The cohesion.</param>
        /// <param name="frictionAngle">The friction angle.</param>
        /// <param name="normalStress">The normal stress.</param>
        /// <returns>The shearstrength for the given cohesion, friction angle and normal stress.s</returns>
        public static double GetShearStrength(double cohesion, double frictionAngle, double normalStress)
        {
            return ShearStrengthCalculation.GetShearStrength(cohesion, frictionAngle, normalStress);
        }

        /// <summary>
        /// Gets the vertical stress line.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <returns>The stress line for a vertical on the given location</returns>
        public StressPoint[] GetVerticalStressLine(double x)
        {           
            // Stress values are computed for every cached vertex. Clipping to the profile happens
            // afterwards.
            List<StressPoint> stressPoints = GetVerticalVertexes(x, true).Select(p => GetStressPoint(x, p.ZCoordinate, p.IsMeshPoint)).ToList();

            double surfaceLevel = soilProfileCalculation.GetSurfaceLevel(x);
            double bottom = soilProfileCalculation.SoilProfile.Geometry.Bottom;
            double phreaticLevel = soilProfileCalculation.GetPhreaticLevel(x);

            // Duplicates are removed before clipping, so a surface-level point can still win over
            // its neighbour.
            RemoveAlmostDoubleStressPoints(stressPoints, surfaceLevel);

            // The loop walks backwards so RemoveAt does not shift unvisited indexes. It keeps
            // points from the bottom up to the higher of surface and phreatic level, with a 1e-6
            // tolerance.
            for (int i = stressPoints.Count - 1; i > -1; i--)
            {
                if ((stressPoints[i].Z - Math.Max(surfaceLevel, phreaticLevel) > 1e-6) || 
                    (stressPoints[i].Z - bottom < -1e-6))
                {
                    stressPoints.RemoveAt(i);
                }
            }

            return stressPoints.ToArray();
        }

        /// <summary>
        /// Gets the z coordinates of where the line crosses the vertical.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="isYieldStressFieldRelevant">True if relevant for yield stress field.</param>
        /// <returns>All coordinates, if similar then the points with the betters stresses are chosen.</returns>
        public VerticalVertex[] GetVerticalVertexes(double x, bool isYieldStressFieldRelevant = true)
        {
            if (!verticalVertexes.ContainsKey(x))
            {
                List<VerticalVertex> vertexes = new List<VerticalVertex>();

                // Soil, hydraulic, loads and pore pressure vertexes must be gathered first,
                // because the two corrected-stress searches below scan the gaps between them.
                SoilStressHelperFunctions.AddZValuesToVertexList(vertexes, soilProfileCalculation.GetVerticalVertexes(x));
                SoilStressHelperFunctions.AddZValuesToVertexList(vertexes, hydraulicPressureCalculation.GetVerticalVertexes(x));
                SoilStressHelperFunctions.AddZValuesToVertexList(vertexes, loadsCalculation.GetVerticalVerticesDiscontinuous(x));
                // These are added as full vertexes, keeping their own flags, not as bare z values.
                vertexes.AddRange(porePressureCalculation.GetVerticalVertexesDiscontinuous(x));
                SoilStressHelperFunctions.AddZValuesToVertexList(vertexes, DetermineZCoordWhereStressIsCorrected(x, vertexes, StressType.TotalStress));
                SoilStressHelperFunctions.AddZValuesToVertexList(vertexes, DetermineZCoordWhereStressIsCorrected(x, vertexes, StressType.TotalPorePressure));
                if (isYieldStressFieldRelevant)
                {
                    SoilStressHelperFunctions.AddZValuesToVertexList(vertexes, shearStrengthCalculation.GetVerticalVertexesDiscontinuous(x));
                }

                // At equal z, mesh points sort first. Distinct keeps the first occurrence, so a
                // mesh point is kept where equal entries compare equal.
                vertexes = vertexes.OrderBy(v => v.ZCoordinate).ThenByDescending(v => v.IsMeshPoint).ToList();
                vertexes = vertexes.Distinct().ToList();

                verticalVertexes[x] = vertexes.ToArray();
            }

            return verticalVertexes[x];
        }        

        /// <summary>
        /// Gets the vertex points.
        /// </summary>
        /// <returns>All points from the yieldstressfield</returns>
        public Point2D[] GetVertexPoints()
        {
            return shearStrengthCalculation.GetVertexPoints();
        }

        private void StressCalculationForLastStage(StressModel stressModel)
        {          
            double unitWeightWater = 0;
            HeadLine phreaticLine = null;

            // With no matching water model, the phreatic line stays null and the unit weight of
            // water stays 0.
            if (stressModel.WaterDefinition == WaterDefinitionOptions.WaterNet && stressModel.Waternet != null)
            {                
                phreaticLine = stressModel.Waternet.PhreaticLine;
                unitWeightWater = stressModel.Waternet.UnitWeightWater;
            }
            if (stressModel.WaterDefinition == WaterDefinitionOptions.WaterMesh && stressModel.WaterMeshModel != null)
            {                
                phreaticLine = stressModel.WaterMeshModel.MeshPhreaticLine;
                unitWeightWater = stressModel.WaterMeshModel.UnitWeightWater;
            }

            soilProfileCalculation = new SoilProfileCalculation()
            {
                SoilProfile = stressModel.SoilProfile,
                PhreaticLine = phreaticLine,
                UnitWeightWater = unitWeightWater,
                WaterDefinition = stressModel.WaterDefinition
            };

            // Loads must exist before the water data, because the pore pressure calculation takes
            // loadsCalculation. Uplift needs the hydraulic calculation created there.
            StressCalculationForLastStageLoads(stressModel);
            StressCalculationForLastStageWaterdata(stressModel);

            upliftCalculation = new UpliftCalculation()
            {
                SoilProfileCalculation = soilProfileCalculation,
                HydraulicPressureCalculation = hydraulicPressureCalculation
            };

            // This runs last because it wires every calculation created above into the shear
            // strength calculation.
            StressCalculationForLastStageShearStrenght(stressModel);
        }

        private void StressCalculationForLastStageShearStrenght(StressModel stressModel)
        {
            shearStrengthCalculation.SoilProfileCalculation = soilProfileCalculation;
            shearStrengthCalculation.HydraulicPressureCalculation = hydraulicPressureCalculation;
            shearStrengthCalculation.PorePressureCalculation = porePressureCalculation;
            shearStrengthCalculation.UpliftCalculation = upliftCalculation;

            // The factors are sorted ascending by uplift factor before they are handed over.
            shearStrengthCalculation.UpliftFactors.AddRange(stressModel.UpliftFactors.OrderBy(m => m.UpliftFactor));

            if(yieldStressCalculation == null)
            {
                yieldStressCalculation = new YieldStressCalculation(stressModel, soilProfileCalculation, porePressureCalculation);
            }

            // Added after all earlier stages, so the last stage is the final entry in the list.
            shearStrengthCalculation.YieldStressCalculations.Add(yieldStressCalculation);
        }

        private void StressCalculationForLastStageLoads(StressModel stressModel)
        {
            loadsCalculation = new LoadsCalculation()
            {
                SoilProfileCalculation = soilProfileCalculation,
                SurfaceLine = stressModel.SoilProfile.Geometry.SurfaceLine
            };

            loadsCalculation.LineLoads.AddRange(stressModel.LineLoads);
            loadsCalculation.UniformLoads.AddRange(stressModel.UniformLoads);
            loadsCalculation.TreeOnSlopes.AddRange(stressModel.TreeOnSlopes);
            loadsCalculation.Earthquake = stressModel.Earthquake;
        }

        private void StressCalculationForLastStageWaterdata(StressModel stressModel)
        {
            // An existing hydraulic calculation is reused rather than rebuilt.
            if (hydraulicPressureCalculation == null)
            {
                hydraulicPressureCalculation = new HydraulicPressureCalculation()
                {
                    Waternet = stressModel.Waternet,
                    WaterDefinition = stressModel.WaterDefinition,
                    SurfaceLine = stressModel.SoilProfile.Geometry.SurfaceLine,
                    Bottom = stressModel.SoilProfile.Geometry.Bottom
                };
            }
            porePressureCalculation = new PorePressureCalculation()
            {
                WaterDefinition = stressModel.WaterDefinition,
                WaterMesh = stressModel.WaterMeshModel,
                SoilProfileCalculation = soilProfileCalculation,
                LoadsCalculation = loadsCalculation,
                HydraulicPressureCalculation = hydraulicPressureCalculation,
                ConsolidationMatrix = stressModel.ConsolidationMatrix
            };
        }

        private static void RemoveAlmostDoubleStressPoints(List<StressPoint> stressPoints, double surfaceLevel)
        {
            // Each point is compared with its predecessor, walking down so removals do not disturb
            // indexes still to visit. If the current z sits on a 3-decimal value or on surface
            // level, the previous point goes; otherwise the current one goes. Example: 1.0 and
            // 0.9995 with equal values keep 1.0.
            for (int i = stressPoints.Count - 1; i > 0; i--)
            {
                if (stressPoints[i].HasSameValues(stressPoints[i-1]))
                {
                    if (stressPoints[i].Z.AlmostEquals(Math.Round(stressPoints[i].Z, 3)) || stressPoints[i].Z.AlmostEquals(surfaceLevel))
                    {
                        stressPoints.RemoveAt(i - 1);
                    }
                    else
                    {
                        stressPoints.RemoveAt(i);
                    }
                }
            }

        }

        private StressPoint GetStressPoint(double x, double z, bool isMeshPoint)
        {
            var stressPoint = new StressPoint
            {
                X = x,
                Z = z,
                IsMeshPoint = isMeshPoint,
                SoilWeight = GetSoilWeight(x, z),
                EffectiveStress = GetEffectiveStress(x, z),
                TotalStress = GetTotalStress(x, z),              
                ExcessPorePressure = GetExcessPorePressure(x, z),
                HydraulicPorePressure = GetHydraulicPorePressure(x, z),
                TotalPorePressure = GetCalcTotalPorePressure(x, z),
                LoadsPressure = GetLoadsPressure(x, z)
            };

            // Computed once and shared by cohesion and friction so both use the same factor.
            double upliftFactor = GetUpliftReductionFactor(x, z);
            double suInput;

            stressPoint.Cohesion = GetCalcCohesion(x, z, upliftFactor, out suInput, LimitType.None);
            stressPoint.FrictionAngle = GetCalcFriction(x, z, upliftFactor, LimitType.None);
            stressPoint.YieldStress = GetYieldStress(x, z);

            return stressPoint;
        }
        /// <summary>
        /// Within each gap between vertexes, finds the z where two stress lines cross. These z
        /// values become extra vertexes, so the vertical line is not interpolated straight across a
        /// kink.
        /// </summary>
        private double[] DetermineZCoordWhereStressIsCorrected(double x, List<VerticalVertex> vertexes, StressType stressType)
        {
            vertexes = vertexes.OrderBy(v => v.ZCoordinate).ToList();
            vertexes = vertexes.Distinct().ToList();

            var zCoordListOfCorrectedStress = new List<double>();
            // Gaps of 1e-3 or less are skipped because sampling happens 0.5e-3 inside each end.
            // Example: vertexes at -2 and 0 are sampled at -1.9995 and -0.0005.
            for (int i = 0; i < vertexes.Count - 1; i++)
            {
                if (vertexes[i + 1].ZCoordinate - vertexes[i].ZCoordinate > 1e-3)
                {
                    double lowerZ =  vertexes[i + 1].ZCoordinate - 0.5e-3;
                    double higherZ = vertexes[i].ZCoordinate + 0.5e-3;

                    double leftValueLowerZ = 0d;
                    double leftValueHigherZ = 0d;
                    double rightValueLowerZ = 0d;
                    double rightValueHigherZ = 0d;
                    bool nonCorrectionAllowed = true;
                    switch (stressType)
                    {
                        // The left line stays at zero, so this finds where the uncorrected total
                        // stress crosses zero.
                        case StressType.TotalStress:
                        {
                            rightValueLowerZ = GetTotalStress(x, lowerZ, false);
                            rightValueHigherZ = GetTotalStress(x, higherZ, false);
                        }
                            break;
                        case StressType.TotalPorePressure:
                        {
                            // This compares the pore pressure with the total stress minus the
                            // minimum effective stress, floored at 0. The crossing marks where the
                            // pore pressure starts to be capped.
                            leftValueLowerZ = Math.Max(0, GetTotalStress(x, lowerZ) - minimumEffectiveStress);
                            leftValueHigherZ = Math.Max(0, GetTotalStress(x, higherZ) - minimumEffectiveStress);
                            rightValueLowerZ = GetTotalPorePressure(x, lowerZ);
                            rightValueHigherZ = GetTotalPorePressure(x, higherZ);

                            double phreaticLevel = soilProfileCalculation.GetPhreaticLevel(x);

                            // Only applied when the lower vertex of the gap lies below the
                            // phreatic level.
                            nonCorrectionAllowed = vertexes[i].ZCoordinate < phreaticLevel;
                        }
                            break;
                    }
                    if (nonCorrectionAllowed)
                    {
                        Point2D point;
                        Routines2D.DetermineIf2DLinesIntersectStrickly(leftValueLowerZ, lowerZ,
                            leftValueHigherZ, higherZ,
                            rightValueLowerZ, lowerZ,
                            rightValueHigherZ, higherZ, out point);
                        // A null point means the two lines do not strictly intersect inside the
                        // sampled segment.
                        if (point != null)
                        {
                            zCoordListOfCorrectedStress.Add(point.Z);
                        }
                    }
                   
                }
            }

            return zCoordListOfCorrectedStress.ToArray();
        }

    }
}
