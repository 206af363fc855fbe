/*
 * Works out shear strength parameters at a point (x, z) of a soil profile, picking the calculation
 * from the shear strength model of the soil found there, and collects the vertex points that the
 * geometry, water definitions and loads contribute. Cohesion, friction and table strength each
 * look up the soil the same way, first by limit type and then by plain position. SHANSEP strength
 * uses the largest yield stress over the staged YieldStressCalculations, stored per limit type in
 * three caches keyed by x and z. Su-table strength compares the current effective stress with the
 * largest one from earlier stages. Uplift lowers the parameters through a factor interpolated from
 * UpliftFactors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.Geo.Common.WaterMesh;
using Quarovan.SoilStress.Data;

namespace Quarovan.SoilStress.Calculation
{
    public class ShearStrengthCalculation
    {
        public SoilProfileCalculation SoilProfileCalculation { get; set; } = new SoilProfileCalculation();

        public HydraulicPressureCalculation HydraulicPressureCalculation { get; set; } = new HydraulicPressureCalculation();

        public PorePressureCalculation PorePressureCalculation { get; set; } = new PorePressureCalculation();

        public UpliftCalculation UpliftCalculation { get; set; } = new UpliftCalculation();

        /// <summary>
        /// GetMultiplicationFactor reads this list as sorted by ascending UpliftFactor: it takes
        /// the first entry as the lowest and the last entry as the highest.
        /// </summary>
        public List<MultiplicationFactorOnCPhiForUplift> UpliftFactors { get; }  = new List<MultiplicationFactorOnCPhiForUplift>();

        public List<YieldStressCalculation> YieldStressCalculations { get; }  = new List<YieldStressCalculation>();

        /// <summary>
        /// Holds yield stresses per (x, z) for LimitType.None and for any limit type other than
        /// Above or Below; the two fields below hold them for Above and Below. Each entry is stored
        /// on its first request and returned unchanged on later calls.
        /// </summary>
        private readonly MultiDictionary<double, double, double> maxYieldStresses = new MultiDictionary<double, double, double>();
        
        private readonly MultiDictionary<double, double, double> maxYieldStressesAbove = new MultiDictionary<double, double, double>();
        
        private readonly MultiDictionary<double, double, double> maxYieldStressesBelow = new MultiDictionary<double, double, double>();

        /// <summary>
        /// Returns the cohesion used in the calculation and passes the undrained strength through
        /// suInput before the uplift factor is applied. MohrCoulomb gives the reduced cohesion with
        /// suInput NaN. Shansep and SuTable give upliftFactor times Su. SigmaTauTable and unknown
        /// models give NaN. A point with no soil gives 0.
        /// </summary>
        public double GetCalcCohesion(double x, double z, double upliftFactor, double currentEffectiveStress, out double suInput, LimitType limitType = LimitType.None)
        {
            var soil = SoilStressHelperFunctions.DetermineSoilProperties(x, z, limitType, SoilProfileCalculation);

            // When no limit-specific soil properties exist, the soil at the plain position is
            // used, so Above and Below lookups still find a soil.
            if (soil == null && limitType != LimitType.None) 
                soil = SoilProfileCalculation.GetSoil(x, z);

            if (soil == null)
            {
                suInput = double.NaN;
                return 0;
            }

            switch (soil.ShearStrengthModel)
            {
                case ShearStrengthModel.MohrCoulomb:
                {
                    suInput = double.NaN;
                    return GetReducedCohesion(soil, upliftFactor);
                }
                case ShearStrengthModel.Shansep:
                {
                    //note: GetMaxYieldStressFromStages needs effective stress to determine OCR
                    suInput = GetCalculatedStrength(x, z, soil, limitType);
                    return upliftFactor * suInput;
                }
                case ShearStrengthModel.SuTable:
                { 
                    suInput = GetStrengthFromSuTable(x, z, soil.SuTableCurve, soil.SuMultiplier, soil.StrengthIncreaseExponent, currentEffectiveStress);
                    return upliftFactor * suInput;
                }
                case ShearStrengthModel.SigmaTauTable:
                {
                    suInput = double.NaN;
                    return double.NaN;
                }
                default:
                {
                    suInput = double.NaN;
                    return double.NaN;
                }
            }
        }

        /// <summary>
        /// Returns the friction angle in degrees. Shansep and SuTable return 0 because their
        /// strength is carried fully by the cohesion from GetCalcCohesion. A point with no soil
        /// gives 0 and an unknown model gives NaN.
        /// </summary>
        public double GetCalcFriction(double x, double z, double upliftFactor, double currentEffectiveStress, LimitType limitType = LimitType.None)
        {
            var soil = SoilStressHelperFunctions.DetermineSoilProperties(x, z, limitType, SoilProfileCalculation);
            
            if (soil == null && limitType != LimitType.None) 
                soil = SoilProfileCalculation.GetSoil(x, z);

            if (soil == null) 
                return 0;

            var shearStrengthModel = soil.ShearStrengthModel;
            
            if (shearStrengthModel == ShearStrengthModel.MohrCoulomb)
            {
                return GetReducedFrictionAngle(soil, upliftFactor);
            }
            else if (shearStrengthModel == ShearStrengthModel.Shansep || shearStrengthModel == ShearStrengthModel.SuTable)
            {
                return 0;
            }
            else if(shearStrengthModel == ShearStrengthModel.SigmaTauTable)
            {
                var tauMultiplier = soil.TauMultiplier;

                CalculateFrictionAngleFromSigmaTauTable(soil.SigmaTauTable, tauMultiplier, currentEffectiveStress, out var phi);
                // Here the uplift factor scales the angle taken from the table at the current
                // effective stress, not its tangent.
                return phi * upliftFactor;    
            }
            return double.NaN;
        }
        
        /// <summary>
        /// Looks up tau from the sigma-tau table at the current effective stress and also hands
        /// back the table and multiplier. A soil with another model gives NaN with a null table and
        /// a multiplier of 0, while a point with no soil gives 0.
        /// </summary>
        public double GetShearStrengthFromSigmaTauTable(double x, double z, double currentEffectiveStress, out SigmaTauTable sigmaTauTable, out double tauMultiplier, LimitType limitType = LimitType.None)
        {

            var soil = SoilStressHelperFunctions.DetermineSoilProperties(x, z, limitType, SoilProfileCalculation);

            if (soil == null && limitType != LimitType.None)
                soil = SoilProfileCalculation.GetSoil(x, z);

            if (soil == null)
            {
                sigmaTauTable = null;
                tauMultiplier = 0;
                return 0;
            }

            if (soil.ShearStrengthModel == ShearStrengthModel.SigmaTauTable)
            {                
                soil.SigmaTauTable.DetermineStrengthParametersForGivenSigmaValue(currentEffectiveStress, soil.TauMultiplier, out var tau, out var _,out var _);
                sigmaTauTable = soil.SigmaTauTable;
                tauMultiplier = soil.TauMultiplier;
                
                return tau;

            }

            sigmaTauTable = null;
            tauMultiplier = 0;
            return double.NaN;

        }

        public double GetUpliftFactor(double x, double z)
        {

            var tal = SoilProfileCalculation.GetTopAquiferLevel(x);

            // A NaN top aquifer level means there is no aquifer at x, so the factor stays 1.0.
            if (!double.IsNaN(tal))
            {
                var tsl = SoilProfileCalculation.GetSurfaceLevel(x);
 
                // Uplift applies only above the aquifer top and only when that top lies no more
                // than 4.0 below the surface. With the surface at 0, an aquifer at -3 qualifies,
                // but one at -5 gives 1.0.
                if (z > tal && tal >= tsl-4.0)
                {
                    var ru = UpliftCalculation.GetUpliftFactor(x, tal);
                    return GetMultiplicationFactor(ru);
                }
            }

            return 1.0;
        }

        /// <summary>
        /// Takes the largest yield stress over the stages, walking from the last stage back to the
        /// first. It stops after the first stage in which the point's layer is missing or was newly
        /// added, and that stage's value still counts. The result, including NaN when there are no
        /// stages, is cached per limit type.
        /// </summary>
        public double GetMaxYieldStressFromStages(double x, double z, LimitType limitType = LimitType.None)
        {
            var yieldStressDictionary = DetermineYieldStressDictionary(limitType);
            
            if (yieldStressDictionary.ContainsKey(x, z))
            {
                return yieldStressDictionary[x, z];
            }

            var maxYieldStress = double.NaN;

            // Example with three stages where the layer is new in stage index 1: indexes 2 and 1
            // are compared, then the loop breaks and stage 0 is never read.
            for (var i = YieldStressCalculations.Count - 1; i >= 0; i--)
            {
                var yieldStressCalculation = YieldStressCalculations[i]; 
                var yieldStressValue = yieldStressCalculation.GetYieldStress(x, z, limitType);

                // A NaN stage value never replaces a number already found, because the comparison
                // with NaN is false.
                if (double.IsNaN(maxYieldStress) || yieldStressValue > maxYieldStress)
                {
                    maxYieldStress = yieldStressValue;
                }

                SoilLayer soilLayer = yieldStressCalculation.SoilProfileCalculation.GetSoilLayer(x, z);

                //stop at first added soil layer
                if (soilLayer == null || soilLayer.NewInStage)
                {
                    break;
                }
            }

            yieldStressDictionary[x, z] = maxYieldStress;

            return maxYieldStress;
        }

        /// <summary>
        /// Returns the largest yield stress minus the current effective stress, both without a
        /// limit type; for example, 120 and 80 give 40.
        /// </summary>
        public double GetPop(double x, double z)
        {
            var yieldStress = GetMaxYieldStressFromStages(x, z);

            var vonOnderZoek = PorePressureCalculation.GetEffectiveStress(x, z);
            var result = yieldStress - vonOnderZoek;

            return result;
        }

        public double GetOcr(double x, double z)
        {
            var effectiveStress = PorePressureCalculation.GetEffectiveStress(x, z);
            
            // A non-positive effective stress gives NaN, so the division below never divides by
            // zero. For example, a yield stress of 150 over 100 gives 1.5.
            if (effectiveStress > 0)
            {
                var ocrMaxCalculated = GetMaxYieldStressFromStages(x, z);

                return ocrMaxCalculated / effectiveStress;
            }

            return double.NaN;
        }
        /// <summary>
        /// Mohr-Coulomb strength with the angle in degrees; c = 5, phi = 30 and sigma = 100 give 5
        /// + 100 × 0.577, about 62.7.
        /// </summary>
        public static double GetShearStrength(double cohesion, double frictionAngle, double normalStress)
        {
            return cohesion +  normalStress * Math.Tan(frictionAngle * (Math.PI / 180.0));
        }   
    
        /// <summary>
        /// Joins each stage's vertical vertex heights at x in stage order and keeps any duplicates.
        /// </summary>
        public double[] GetVerticalVertexesDiscontinuous(double x)
        {
            var storage = new List<double>();

            foreach (var yieldStressCalculation in YieldStressCalculations)
            {
                storage.AddRange(yieldStressCalculation.YieldStressFieldCalculation.GetVerticalVertexesDiscontinous(x));
            }

            return storage.ToArray();
        }

        private Geo.Common.Geometry.Point2D[] vertexPoints;

        /// <summary>
        /// The points are built on the first call and cached, so later changes to the geometry,
        /// water or loads do not show up. The order is geometry, water lines, phreatic-line
        /// intersections, other water-line intersections, then loads, and duplicate points are
        /// kept.
        /// </summary>
        public Point2D[] GetVertexPoints()
        {
            if (vertexPoints == null)
            {
                var changingPoints = new List<Geo.Common.Geometry.Point2D>();
            
                GetVertexPointsForGeometry(changingPoints);
                GetVertexPointsForWater(changingPoints); //vertices of waternetlines
                GetVertexPointsForIntersectionOfPhreaticLine(changingPoints); //intersections between soilprofile and phreatic line
                GetVertexPointsForIntersectionOfWaterlines(changingPoints); //intersections between soilprofile and headlines except for phreatic line
                GetVertexPointsForUniformLoads(changingPoints); //points of uniformload

                vertexPoints = changingPoints.ToArray();
            }

            return vertexPoints;
        }

        /// <summary>
        /// Only the earlier-stage effective stress depends on position; the table lookup itself
        /// depends only on stress, the multiplier and the exponent.
        /// </summary>
        private double GetStrengthFromSuTable(double x, double z, SuTableCurve suTableCurve, double suMultiplier, double strengthIncreaseExponent, double currentEffectiveStress)
        {
            var effectiveStress = GetEffectiveStressFromPreviousStages(x, z);
            
            double suDaily;

            // With no earlier stage stress (fewer than two stages), a zero one or one not above the
            // current stress, Su comes straight from the table at the current effective stress.
            // Otherwise the table value at the earlier stress is scaled by (current/earlier)^(1-m);
            // e.g. earlier 100, current 50, m 0.8 gives a factor of 0.5^0.2, about 0.87.
            if (double.IsNaN(effectiveStress) || effectiveStress.AlmostEquals(0, 1e-9) || currentEffectiveStress >= effectiveStress)
            {
                suDaily = GetSuDailyFromTable(suTableCurve, suMultiplier, currentEffectiveStress);
            }
            else
            {
                suDaily = GetSuDailyFromTable(suTableCurve, suMultiplier, effectiveStress) *
                          Math.Pow(currentEffectiveStress / effectiveStress, 1 - strengthIncreaseExponent);
            }
            
            return suDaily;
        }

        /// <summary>
        /// Keeps only the friction angle that the table gives for sigma and discards the other two
        /// outputs.
        /// </summary>
        private static void CalculateFrictionAngleFromSigmaTauTable(SigmaTauTable sigmaTauTable, double tauMultiplier, double sigma, out double phi)
        {
            sigmaTauTable.DetermineStrengthParametersForGivenSigmaValue(sigma, tauMultiplier, out _, out _, out phi);
        }

        /// <summary>
        /// Takes the largest effective stress over all stages except the last one, which the loop
        /// bound Count - 1 leaves out. With three stages, indexes 0 and 1 are compared; with two,
        /// only index 0 is used; with fewer than two, the result is NaN.
        /// </summary>
        private double GetEffectiveStressFromPreviousStages(double x, double z)
        {
            if (YieldStressCalculations.Count > 1)
            {
                var effectiveStress = YieldStressCalculations[0].PorePressureCalculation.GetEffectiveStress(x, z);

                for (var index = 1; index < YieldStressCalculations.Count - 1; index++) 
                    effectiveStress = Math.Max(effectiveStress, YieldStressCalculations[index].PorePressureCalculation.GetEffectiveStress(x, z));

                return effectiveStress;
            }

            return double.NaN;
        }

        /// <summary>
        /// Returns 0 when there is no curve or the curve has no points, so missing table input
        /// gives zero strength rather than an error.
        /// </summary>
        private static double GetSuDailyFromTable(SuTableCurve suTableCurve, double suMultiplier, double currentEffectiveStress)
        {
            if (suTableCurve != null && suTableCurve.SuTablePoints.Count > 0)
            {
                return suMultiplier * suTableCurve.DetermineSuValueForGivenEffectiveStress(currentEffectiveStress);
            }

            return 0;
        }

        /// <summary>
        /// The yield stress follows the limit type, but the effective stress used afterwards always
        /// comes from this object's PorePressureCalculation.
        /// </summary>
        private double GetCalculatedStrength(double x, double z, SoilProperties soil, LimitType limitType)
        {
            double maxYieldStress = GetMaxYieldStressFromStages(x, z, limitType);

            return GetShearStrengthFromYieldStress(x, z, maxYieldStress, soil);
        }
        
        /// <summary>
        /// Any limit type other than Above or Below shares the default cache.
        /// </summary>
        private MultiDictionary<double, double, double> DetermineYieldStressDictionary(LimitType limitType)
        {
            MultiDictionary<double, double, double> yieldStressDictionary;
            
            switch (limitType)
            {
                case LimitType.Above:
                    yieldStressDictionary = maxYieldStressesAbove;
                    break;
                case LimitType.Below:
                    yieldStressDictionary = maxYieldStressesBelow;
                    break;
                default:
                    yieldStressDictionary = maxYieldStresses;
                    break;
            }

            return yieldStressDictionary;
        }

        /// <summary>
        /// Computes SHANSEP strength as Su = sigma' × S × OCR^m. For example, sigma' = 50, S =
        /// 0.25, yield = 100 and m = 0.8 give OCR 2, 2^0.8 ≈ 1.741 and Su ≈ 21.8.
        /// </summary>
        private double GetShearStrengthFromYieldStress(double x, double z, double yieldStress, SoilProperties soil)
        {
            var effectiveStress = PorePressureCalculation.GetEffectiveStress(x, z);

            // With no positive effective stress, the OCR is undefined. For m = 1, sigma' cancels
            // out of the formula, leaving S times the yield stress; any other exponent gives 0.
            if (effectiveStress <= 0)
            {
                if (Math.Abs(soil.StrengthIncreaseExponent - 1.0) < 1e-9)
                {
                    return soil.RatioCuPc * yieldStress;
                }
                else
                {
                    return 0;
                }
            }

            var overConsolidationRatio = yieldStress / effectiveStress;
            
            return effectiveStress * soil.RatioCuPc * Math.Pow(overConsolidationRatio, soil.StrengthIncreaseExponent);
        }

        /// <summary>
        /// Reduces cohesion as c cosψ cosφ / (1 − sinψ sinφ), after the uplift factor has scaled c,
        /// φ and ψ. With ψ = 0, c = 10 and φ = 30, the result is 10 × 0.866 = 8.66. With ψ = φ, the
        /// factor is 1 and c is unchanged.
        /// </summary>
        private static double GetReducedCohesion(SoilProperties soil, double upliftFactor)
        {

            var cCalc = soil.Cohesion * upliftFactor;
            var phiCalc = soil.FrictionAngle * upliftFactor * (Math.PI / 180.0);

            var psiCalc = soil.Dilatancy * upliftFactor * (Math.PI / 180.0);

            var sc = cCalc * Math.Cos(psiCalc) * Math.Cos(phiCalc) / (1 - Math.Sin(psiCalc) * Math.Sin(phiCalc));

            return sc;
        }

        /// <summary>
        /// Reduces the angle through tan φ* = cosψ sinφ / (1 − sinψ sinφ). With ψ = 0 and φ = 30,
        /// tan φ* = 0.5 and φ* is about 26.57°. With ψ = φ, φ* equals φ.
        /// </summary>
        private static double GetReducedFrictionAngle(SoilProperties soil, double upliftFactor)
        {
            var phiCalc = soil.FrictionAngle * upliftFactor * (Math.PI / 180.0);

            var psiCalc = soil.Dilatancy * upliftFactor * (Math.PI / 180.0);

            var a = Math.Cos(psiCalc) * Math.Sin(phiCalc) / (1 - Math.Sin(psiCalc) * Math.Sin(phiCalc));

            var phic = Math.Atan(a) * (180.0 / Math.PI);

            return phic;
        }

        /// <summary>
        /// Maps an uplift value to a multiplication factor. An empty list or a value at or above
        /// the last entry gives 1.0, whatever the last entry's factor is. A value at or below the
        /// first entry gives the first entry's factor, and values in between are interpolated
        /// linearly.
        /// </summary>
        private double GetMultiplicationFactor(double upliftFactor)
        {
            if (UpliftFactors.Count == 0)
            {
                return 1.0;
            }

            if (upliftFactor >= UpliftFactors[UpliftFactors.Count - 1].UpliftFactor)
            {
                return 1.0;
            }

            if (upliftFactor <= UpliftFactors[0].UpliftFactor)
            {
                return UpliftFactors[0].MultiplicationFactor;
            }

            for (var index = 1; index < UpliftFactors.Count; index++)
            {
                if (upliftFactor <= UpliftFactors[index].UpliftFactor && upliftFactor >= UpliftFactors[index - 1].UpliftFactor)
                {
                    var upliftFactorBig = UpliftFactors[index - 1].UpliftFactor;
                    var upliftFactorSmall = UpliftFactors[index].UpliftFactor;

                    var multiplicationFactorBig = UpliftFactors[index - 1].MultiplicationFactor;
                    var multiplicationFactorSmall = UpliftFactors[index].MultiplicationFactor;

                    // Example with entries (0.8, 0.5) and (1.2, 0.9) and input 1.0: the slope is
                    // (0.5 − 0.9) / (0.8 − 1.2) = 1, so the result is 1 × 0.2 + 0.5 = 0.7.
                    return (multiplicationFactorBig - multiplicationFactorSmall) / (upliftFactorBig - upliftFactorSmall) *
                            (upliftFactor - upliftFactorBig) + multiplicationFactorBig;
                }
            }

            // Reached when no neighbouring pair brackets the value, for example when the input is
            // NaN and every comparison fails.
            throw new Exception("Uplift correction factor could not be calculated");
        }
        
        /// <summary>
        /// Goes through each stage. Waternet points are added when the
        /// HydraulicPressureCalculation's definition is WaterNet, and mesh phreatic points are
        /// added when the PorePressureCalculation's own definition is WaterMesh, so the two checks
        /// read different objects.
        /// </summary>
        private void GetVertexPointsForWater(List<Geo.Common.Geometry.Point2D> changingPoints)
        {
            foreach(var porePressureCalculation in YieldStressCalculations.Select(p => p.PorePressureCalculation))
            {
                if (porePressureCalculation.HydraulicPressureCalculation.WaterDefinition == WaterDefinitionOptions.WaterNet)
                {
                    var waternetInput = porePressureCalculation.HydraulicPressureCalculation.Waternet;
                    
                    if (waternetInput != null)
                        DeterminePointsAtXFromWaternet(changingPoints, waternetInput);
                }
            
                if (porePressureCalculation.WaterDefinition == WaterDefinitionOptions.WaterMesh)
                {
                    var waterMesh = porePressureCalculation.WaterMesh;
                    if (waterMesh != null)
                        DeterminePointsAtXFromPhreaticLine(changingPoints, waterMesh.MeshPhreaticLine);
                }
            }
        }
        
        /// <summary>
        /// Adds every outer-loop point of each layer in this object's soil profile, not in the
        /// profiles of the stages.
        /// </summary>
        private void GetVertexPointsForGeometry(List<Geo.Common.Geometry.Point2D> changingPoints)
        {
            foreach (var soilLayer2D in SoilProfileCalculation.SoilProfile.Surfaces) 
                foreach (var point in soilLayer2D.GeometrySurface.OuterLoop.CalcPoints) 
                    changingPoints.Add(point);
        }    

        /// <summary>
        /// Only this object's loads are used. Each load gives two points on the surface line, at
        /// its start x and its end x. The surface line is also assigned to every load, including
        /// the loads of trees on slopes, so this call changes the loads.
        /// </summary>
        private void GetVertexPointsForUniformLoads(List<Geo.Common.Geometry.Point2D> changingPoints)
        {
            if (PorePressureCalculation.LoadsCalculation == null) return;

            foreach (var uniformLoad in PorePressureCalculation.LoadsCalculation.UniformLoads)
            {
                var pointStart = new Geo.Common.Geometry.Point2D(uniformLoad.XStart,
                    SoilProfileCalculation.SoilProfile.Geometry.SurfaceLine.GetZatX(uniformLoad.XStart));
                
                var pointEnd = new Geo.Common.Geometry.Point2D(uniformLoad.XEnd,
                    SoilProfileCalculation.SoilProfile.Geometry.SurfaceLine.GetZatX(uniformLoad.XEnd));

                uniformLoad.SurfaceLine = SoilProfileCalculation.SoilProfile.Geometry.SurfaceLine;
                
                changingPoints.Add(pointStart);
                changingPoints.Add(pointEnd);
            }
            
            foreach (var treeOnSlope in PorePressureCalculation.LoadsCalculation.TreeOnSlopes)
            {
                foreach (var uniformLoad in treeOnSlope.UniformLoads)
                {
                    var pointStart = new Geo.Common.Geometry.Point2D(uniformLoad.XStart,
                        SoilProfileCalculation.SoilProfile.Geometry.SurfaceLine.GetZatX(uniformLoad.XStart));
                
                    var pointEnd = new Geo.Common.Geometry.Point2D(uniformLoad.XEnd,
                        SoilProfileCalculation.SoilProfile.Geometry.SurfaceLine.GetZatX(uniformLoad.XEnd));

                    uniformLoad.SurfaceLine = SoilProfileCalculation.SoilProfile.Geometry.SurfaceLine;
                
                    changingPoints.Add(pointStart);
                    changingPoints.Add(pointEnd);
                }
            }
        }

        /// <summary>
        /// Finds one phreatic line per stage. When both checks succeed, the mesh phreatic line is
        /// assigned second and replaces the waternet one.
        /// </summary>
        private void GetVertexPointsForIntersectionOfPhreaticLine(List<Geo.Common.Geometry.Point2D> changingPoints)
        {
            foreach(var porePressureCalculation in YieldStressCalculations.Select(p => p.PorePressureCalculation))
            {
                HeadLine phreaticLine = null;
                
                // The intersections are taken with that stage's own soil profile, not with the
                // profile of this object.
                if (porePressureCalculation.HydraulicPressureCalculation.WaterDefinition == WaterDefinitionOptions.WaterNet)
                {
                    if (porePressureCalculation.HydraulicPressureCalculation.Waternet != null)
                        phreaticLine = porePressureCalculation.HydraulicPressureCalculation.Waternet.PhreaticLine;
                }

                if (porePressureCalculation.WaterDefinition == WaterDefinitionOptions.WaterMesh)
                {
                    if (porePressureCalculation.WaterMesh != null)
                        phreaticLine = porePressureCalculation.WaterMesh.MeshPhreaticLine;
                }
                
                SoilProfile2D soilProfile2D = porePressureCalculation.SoilProfileCalculation.SoilProfile;
                
                if (phreaticLine != null)
                    DeterminePointsAtXFromIntersectionPointsBetweenPhreaticLineAndLayers(changingPoints, phreaticLine,
                        soilProfile2D); //lines of layer and vertical x's
            }
        }
        
        /// <summary>
        /// Only stages whose water is defined by a waternet add intersections between their
        /// waternet lines and the layers.
        /// </summary>
        private void GetVertexPointsForIntersectionOfWaterlines(List<Geo.Common.Geometry.Point2D> changingPoints)
        {
            foreach (var porePressureCalculation in YieldStressCalculations.Select(p => p.PorePressureCalculation))
            {
                var waternet  = porePressureCalculation.HydraulicPressureCalculation.Waternet;

                if (porePressureCalculation.HydraulicPressureCalculation.WaterDefinition == WaterDefinitionOptions.WaterNet && waternet != null)
                {
                    var soilProfile2D = porePressureCalculation.SoilProfileCalculation.SoilProfile;
                    
                    DeterminePointsAtXFromIntersectionPointsBetweenWaterLinesAndLayers(changingPoints, waternet,
                        soilProfile2D); //lines of layer and vertical x's    
                }
            }
        }

        /// <summary>
        /// Adds waternet line points, then phreatic line points, then head line points.
        /// </summary>
        private void DeterminePointsAtXFromWaternet(List<Geo.Common.Geometry.Point2D> changingPoints, Waternet waternetInput)
        {
            foreach (var waternetLine in waternetInput.WaternetLineList) 
                foreach (var point in waternetLine.CalcPoints) 
                    changingPoints.Add(point);

            DeterminePointsAtXFromPhreaticLine(changingPoints, waternetInput.PhreaticLine);

            foreach (var headLine in waternetInput.HeadLineList) 
                foreach (var point in headLine.CalcPoints) 
                    changingPoints.Add(point);
        }
        
        private void DeterminePointsAtXFromPhreaticLine(List<Geo.Common.Geometry.Point2D> changingPoints, HeadLine phreaticLine)
        {
            if (phreaticLine != null)
                foreach (var point in phreaticLine.CalcPoints) 
                    changingPoints.Add(point);
        }

        /// <summary>
        /// Adds the points where each layer's outer loop crosses the phreatic polyline.
        /// </summary>
        private void DeterminePointsAtXFromIntersectionPointsBetweenPhreaticLineAndLayers(List<Geo.Common.Geometry.Point2D> changingPoints, HeadLine phreaticLine, SoilProfile2D soilProfile)
        {
            foreach (var soilLayer2D in soilProfile.Surfaces)
            {
                var intersectionPoints = soilLayer2D.GeometrySurface.OuterLoop.ClosedGeometryIntersectionXzPointsWithGeometryPointList(phreaticLine.CalcPoints);
                
                for (int i = 0; i < intersectionPoints.Count; i++)
                {
                    changingPoints.Add(intersectionPoints[i]);
                }
            }
        }
        
        private void DeterminePointsAtXFromIntersectionPointsBetweenWaterLinesAndLayers(List<Geo.Common.Geometry.Point2D> changingPoints, Waternet waternetInput, SoilProfile2D soilProfile)
        {
            foreach (var soilLayer2D in soilProfile.Surfaces)
            {
                foreach (var waternetLine in waternetInput.WaternetLineList)
                {
                    // Lines named exactly "Surface line" are skipped; the comparison is
                    // case-sensitive.
                    if (waternetLine.Name == "Surface line") continue;
                    var intersectionPoints = soilLayer2D.GeometrySurface.OuterLoop.ClosedGeometryIntersectionXzPointsWithGeometryPointList(waternetLine.CalcPoints);
                
                    for (int i = 0; i < intersectionPoints.Count; i++)
                    {
                        changingPoints.Add(intersectionPoints[i]);
                    }
                }
            }
        }
    }
    
}
