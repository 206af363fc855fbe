/*
 * Computes soil strength parameters at a point (x, z) of a 2D cross-section, choosing the method
 * by the shear strength model of the soil found there. Mohr soils get cohesion and friction angle
 * reduced for dilatancy. SHANSEPbase soils get an undrained strength from the largest yield stress
 * over the staged YieldStressCalculations. SHANSEPsuTable soils read an undrained strength table
 * at the effective stress. Every result is scaled by an uplift multiplication factor, interpolated
 * from UpliftFactors. Yield stresses and vertex points are cached on first query, so the stage
 * list, profile, waternets and loads must be set up before any point is evaluated.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.SoilStress.Data;

namespace Quarovan.SoilStress.Calculation
{
    public class ShearStrengthCalculation
    {
        /// <summary>
        /// Stages in order: entry 0 is the earliest, and the last entry is treated as the current
        /// stage by GetEffectiveStressFromPreviousStage.
        /// </summary>
        private readonly List<YieldStressCalculation> yieldStressCalculations = new List<YieldStressCalculation>();

        /// <summary>
        /// Must be sorted by ascending UpliftFactor, because GetMultiplicationFactor reads the
        /// first and last entries as the table ends and interpolates between neighbours.
        /// </summary>
        private readonly List<MultiplicationFactorOnCPhiForUplift> upliftFactors = new List<MultiplicationFactorOnCPhiForUplift>();

        public SoilProfileCalculation SoilProfileCalculation { get; set; } = new SoilProfileCalculation();

        public HydraulicPressureCalculation HydraulicPressureCalculation { get; set; } = new HydraulicPressureCalculation();

        public PorePressureCalculation PorePressureCalculation { get; set; } = new PorePressureCalculation();

        public UpliftCalculation UpliftCalculation { get; set; } = new UpliftCalculation();

        public List<MultiplicationFactorOnCPhiForUplift> UpliftFactors => upliftFactors;

        public List<YieldStressCalculation> YieldStressCalculations => yieldStressCalculations;

        /// <summary>
        /// Cache of GetMaxYieldStressFromStages for LimitType.None, keyed on the exact (x, z)
        /// doubles, so a point that differs only slightly is computed again.
        /// </summary>
        private readonly MultiDictionary<double, double, double> maxYieldStresses = new MultiDictionary<double, double, double>();
        /// <summary>
        /// Kept apart from the other two caches because each boundary side can give a different
        /// yield stress at the same (x, z).
        /// </summary>
        private readonly MultiDictionary<double, double, double> maxYieldStressesAbove = new MultiDictionary<double, double, double>();
        private readonly MultiDictionary<double, double, double> maxYieldStressesBelow = new MultiDictionary<double, double, double>();

        /// <summary>
        /// Get the shear strength at a given gridpoint
        /// </summary>
        /// <param name="x">X coordinate</param>
        /// <param name="z">Z coordinate</param>
        /// <param name="upliftFactor">Factor that is used to reduce the calculated strength to due to uplift</param>
        /// <param name="currentEffectiveStress">current effective stress</param>
        /// <param name="cohesion">cohesion</param>
        /// <param name="limitType">side of a layer boundary to evaluate</param>
        /// <returns>shear strength</returns>
        public double GetCalcCohesion(double x, double z, double upliftFactor, double currentEffectiveStress,
            out double cohesion, LimitType limitType = LimitType.None)
        {
            SoilProperties soilLayer = null;

            // At a layer boundary, moving z by 0.001 up (Above) or down (Below) picks the soil on
            // that side instead of whatever GetSoil returns exactly on the boundary.
            switch (limitType)
            {
                case LimitType.None:
                    soilLayer = SoilProfileCalculation.GetSoil(x, z);
                    break;
                case LimitType.Above:
                    soilLayer = SoilProfileCalculation.GetSoil(x, z + 0.001);
                    break;
                case LimitType.Below:
                    soilLayer = SoilProfileCalculation.GetSoil(x, z - 0.001);
                    break;
            }

            // use regular soil if nothing can be found
            if (soilLayer == null && limitType != LimitType.None)
            {
                soilLayer = SoilProfileCalculation.GetSoil(x, z);
            }

            // Points outside every layer give zero strength with NaN cohesion, so callers can tell
            // "no soil" from a real zero cohesion.
            if (soilLayer == null)
            {
                cohesion = double.NaN;
                return 0.0;
            }

            switch (soilLayer.ShearStrengthModel)
            {
                case ShearStrengthModel.Mohr:
                    {
                        // The out cohesion is the uplift-scaled input cohesion, while the returned
                        // value also includes the dilatancy reduction.
                        return GetReducedCohesion(soilLayer, upliftFactor, out cohesion);
                    }
                case ShearStrengthModel.SHANSEPbase:
                    {
                        cohesion = double.NaN;
                        // Strength comes from yield stress and effective stress only. The uplift
                        // factor scales the final strength, not the inputs, and no separate
                        // cohesion exists, so the out value is NaN.
                        double calculatedStrength = GetCalculatedStrength(x, z, soilLayer, limitType);
                        return upliftFactor * calculatedStrength;
                    }
                case ShearStrengthModel.SHANSEPsuTable:
                    {
                        cohesion = double.NaN;
                        // Unlike SHANSEPbase, this uses the caller's currentEffectiveStress rather
                        // than one taken from PorePressureCalculation.
                        double strengthFromSuTable = GetStrengthFromSuTable(x, z, soilLayer.SuTableCurve, soilLayer.SuMultiplier, soilLayer.StrengthIncreaseExponent, currentEffectiveStress);
                        return upliftFactor * strengthFromSuTable;
                    }
                default:
                    {
                        cohesion = double.NaN;
                        // Unrecognised models give NaN for both values, which spreads through any
                        // later arithmetic.
                        return double.NaN;
                    }
            }
        }

        /// <summary>
        /// When there is no earlier stage, the earlier stress is not positive, or the stress has
        /// not dropped (current ≥ previous), the table is read at the current stress. Otherwise the
        /// soil has been unloaded: the table is read at the earlier maximum and scaled by
        /// (σ'/σ'prev)^(1−m). For example, su(100) = 20, current 50, m = 0.8 gives 20 × 0.5^0.2 ≈
        /// 17.41.
        /// </summary>
        private double GetStrengthFromSuTable(double x, double z, SuTableCurve suTableCurve, double suMultiplier, double strengthIncreaseExponent, double currentEffectiveStress)
        {
            double result;
            double previousEffectiveStress = GetEffectiveStressFromPreviousStage(x, z);

            if (double.IsNaN(previousEffectiveStress) || previousEffectiveStress <= 0.0 || currentEffectiveStress >= previousEffectiveStress)
            {
                result = GetSuDailyFromTable(suTableCurve, suMultiplier, currentEffectiveStress);
            }
            else
            {
                result = GetSuDailyFromTable(suTableCurve, suMultiplier, previousEffectiveStress) * System.Math.Pow(currentEffectiveStress / previousEffectiveStress, 1.0 - strengthIncreaseExponent);
            }
            return result;
        }

        /// <summary>
        /// Returns the largest effective stress at (x, z) over all stages except the last. With two
        /// stages the loop does not run and only stage 0 counts; with fewer than two stages the
        /// result is NaN.
        /// </summary>
        private double GetEffectiveStressFromPreviousStage(double x, double z)
        {
            if (yieldStressCalculations.Count > 1)
            {
                double result = yieldStressCalculations[0].PorePressureCalculation.GetEffectiveStress(x, z);
                for (int i = 1; i < yieldStressCalculations.Count - 1; i++)//the last one is the current yield stress calculation
                {
                    result = System.Math.Max(result, yieldStressCalculations[i].PorePressureCalculation.GetEffectiveStress(x, z));
                }
                return result;
            }
            return double.NaN;
        }

        /// <summary>
        /// A missing or empty table gives zero strength instead of failing.
        /// </summary>
        private double GetSuDailyFromTable(SuTableCurve suTableCurve, double suMultiplier, double currentEffectiveStress)
        {
            double result = 0.0;
            if (suTableCurve != null && suTableCurve.SuTablePoints.Count > 0)
            {
                result = suMultiplier * suTableCurve.DetermineSuValueForGivenEffectiveStress(currentEffectiveStress);
            }

            return result;
        }

        /// <summary>
        /// Get the friction angle at a given gridpoint
        /// </summary>
        /// <param name="x">X coordinate</param>
        /// <param name="z">Z coordinate</param>
        /// <param name="upliftFactor">Factor that is used to reduce the calculated strength to due to uplift</param>
        /// <param name="phiOutput">original friction angle</param>
        /// <param name="limitType">side of a layer boundary to evaluate</param>
        /// <returns>friction angle</returns>
        public double GetCalcFriction(double x, double z, double upliftFactor, out double phiOutput, LimitType limitType = LimitType.None)
        {
            SoilProperties soilLayer = null;

            switch (limitType)
            {
                case LimitType.None:
                    soilLayer = SoilProfileCalculation.GetSoil(x, z);
                    break;
                case LimitType.Above:
                    soilLayer = SoilProfileCalculation.GetSoil(x, z + 0.001);
                    break;
                case LimitType.Below:
                    soilLayer = SoilProfileCalculation.GetSoil(x, z - 0.001);
                    break;
            }

            if (soilLayer == null && limitType != LimitType.None)
            {
                soilLayer = SoilProfileCalculation.GetSoil(x, z);
            }

            if (soilLayer == null)
            {
                phiOutput = double.NaN;
                return 0.0;
            }

            switch (soilLayer.ShearStrengthModel)
            {
                case ShearStrengthModel.Mohr:
                    {
                        return GetReducedFrictionAngle(soilLayer, upliftFactor, out phiOutput);
                    }
                case ShearStrengthModel.SHANSEPbase:
                case ShearStrengthModel.SHANSEPsuTable:
                    {
                        // A zero friction angle makes GetShearStrength return only the cohesion
                        // term, so for SHANSEP soils the strength from GetCalcCohesion is the
                        // whole shear strength.
                        phiOutput = double.NaN;
                        return 0.0;
                    }
                default:
                    {
                        phiOutput = double.NaN;
                        return double.NaN;
                    }
            }
        }

        /// <summary>
        /// Takes no LimitType, so on a boundary it always uses the layer GetSoil returns at the
        /// exact z. The value is in the same angle units as the soil's Dilatancy, scaled by the
        /// uplift factor for Mohr soils.
        /// </summary>
        public double GetCalcDilatancy(double x, double z, double upliftFactor)
        {
            SoilProperties soilLayer = SoilProfileCalculation.GetSoil(x, z);
            if (soilLayer == null)
            {
                return 0.0;
            }

            switch (soilLayer.ShearStrengthModel)
            {
                case ShearStrengthModel.Mohr:
                    {
                        return upliftFactor * soilLayer.Dilatancy;
                    }
                case ShearStrengthModel.SHANSEPbase:
                case ShearStrengthModel.SHANSEPsuTable:
                    {
                        return double.NaN;
                    }
                default:
                    {
                        return double.NaN;
                    }
            }
        }

        private const double degreeToRadians = System.Math.PI / 180.0;
        private const double radiansToDegrees = 180.0 / System.Math.PI;

        /// <summary>
        /// Calculates the uplift factor at a given grid point
        /// </summary>
        /// <param name="x">X coordinate</param>
        /// <param name="z">Z coordinate</param>
        /// <returns>multiplication factor for uplift</returns>
        public double GetUpliftFactor(double x, double z)
        {
            double topAquiferLevel = SoilProfileCalculation.GetTopAquiferLevel(x);

            if (!double.IsNaN(topAquiferLevel))
            {
                double surfaceLevel = SoilProfileCalculation.GetSurfaceLevel(x);

                if (z > topAquiferLevel && topAquiferLevel >= surfaceLevel - 4.0) //within aquifer or top of aquifer
                {
                    double upliftFactor = UpliftCalculation.GetUpliftFactor(x, topAquiferLevel);

                    return GetMultiplicationFactor(upliftFactor);
                }
            }

            return 1.0;
        }

        /// <summary>
        /// The SHANSEPbase chain: the largest staged yield stress at the point, then the SHANSEP
        /// strength at the current effective stress.
        /// </summary>
        private double GetCalculatedStrength(double x, double z, SoilProperties soil, LimitType limitType)
        {
            double yieldStress = GetMaxYieldStressFromStages(x, z, limitType);
            double shearStrength = GetShearStrengthFromYieldStress(x, z, yieldStress, soil);
            return shearStrength;
        }

        /// <summary>
        /// Walks the stages from the current one backwards, keeping the largest yield stress, and
        /// stops after the stage where the layer at (x, z) is missing or new. Earlier stages did
        /// not have this soil, so their history is ignored. For example, yields 80, 120, 100 in
        /// stages 0–2 give 120, and so does a layer new in stage 1, because stage 1 is still
        /// included. A NaN result (no stages) is cached as well.
        /// </summary>
        public double GetMaxYieldStressFromStages(double x, double z, LimitType limitType = LimitType.None)
        {
            MultiDictionary<double, double, double> maxYieldStressesToCheck;
            switch (limitType)
            {
                case LimitType.Above:
                    maxYieldStressesToCheck = maxYieldStressesAbove;
                    break;
                case LimitType.Below:
                    maxYieldStressesToCheck = maxYieldStressesBelow;
                    break;
                default:
                    maxYieldStressesToCheck = maxYieldStresses;
                    break;
            }

            if (maxYieldStressesToCheck.ContainsKey(x, z))
            {
                return maxYieldStressesToCheck[x, z];
            }

            double yieldStress = double.NaN;
            for (int k = yieldStressCalculations.Count - 1; k >= 0; k--)
            {
                YieldStressCalculation calc = yieldStressCalculations[k];
                double yieldStressFromStage = calc.GetYieldStress(x, z, limitType);
                // A NaN first value is replaced by the next stage's value, and a later NaN never
                // wins because comparisons with NaN are false.
                if (double.IsNaN(yieldStress) || yieldStressFromStage > yieldStress)
                {
                    yieldStress = yieldStressFromStage;
                }

                SoilLayer layer = calc.SoilProfileCalculation.GetSoilLayer(x, z);
                if (layer == null || layer.NewInStage)
                {
                    break;
                }
            }

            maxYieldStressesToCheck[x, z] = yieldStress;
            return yieldStress;
        }

        /// <summary>
        /// Yield stress minus current effective stress; for example, 120 − 80 = 40.
        /// </summary>
        public double GetPOP(double x, double z)
        {
            return GetMaxYieldStressFromStages(x, z) - PorePressureCalculation.GetEffectiveStress(x, z);
        }

        /// <summary>
        /// Ratio of yield stress to current effective stress; for example, 120 / 80 = 1.5. NaN when
        /// the effective stress is zero or negative, which avoids dividing by zero.
        /// </summary>
        public double GetOCR(double x, double z)
        {
            double effectiveStress = PorePressureCalculation.GetEffectiveStress(x, z);

            if (effectiveStress > 0)
            {
                return GetMaxYieldStressFromStages(x, z) / effectiveStress;
            }
            
            // No valid values
            return double.NaN;
        }
        
        /// <summary>
        /// Coulomb strength with frictionAngle in degrees; for example, c = 5, φ = 30, σ = 100
        /// gives 5 + 100 × tan 30° ≈ 62.74.
        /// </summary>
        public double GetShearStrength(double cohesion, double frictionAngle, double normalStress)
        {
            return cohesion + normalStress * System.Math.Tan(frictionAngle * degreeToRadians);
        }

        /// <summary>
        /// Non-positive effective stress gives zero strength, which also avoids dividing by zero
        /// below. For example, σ' = 50, yield 100, RatioCuPc 0.25, m = 0.8 gives 50 × 0.25 × 2^0.8
        /// ≈ 21.76.
        /// </summary>
        private double GetShearStrengthFromYieldStress(double x, double z, double yieldStress, SoilProperties soil)
        {
            double effectiveStress = PorePressureCalculation.GetEffectiveStress(x, z);

            if (effectiveStress <= 0.0)
            {
                return 0.0;
            }

            double yieldStressEffStress = yieldStress / effectiveStress;

            // Base model
            // SHANSEP: cu = ocr^m * S * sigma'v0

            return effectiveStress * soil.RatioCuPc * System.Math.Pow(yieldStressEffStress, soil.StrengthIncreaseExponent);
        }

        /// <summary>
        /// The uplift factor scales c, φ and ψ before the reduction c·cosψ·cosφ / (1 − sinψ·sinφ).
        /// With ψ = 0 and c = 10, φ = 30° this gives 8.66. With ψ = φ the denominator equals cos²φ
        /// and the cohesion is unchanged.
        /// </summary>
        private double GetReducedCohesion(SoilProperties soil, double upliftFactor, out double cohesion)
        {
            cohesion = soil.Cohesion * upliftFactor;

            double frictionAngle = soil.FrictionAngle * upliftFactor * degreeToRadians;
            double dilatancy = soil.Dilatancy * upliftFactor * degreeToRadians;

            return (cohesion * System.Math.Cos(dilatancy) * System.Math.Cos(frictionAngle)) / (1 - System.Math.Sin(dilatancy) * System.Math.Sin(frictionAngle));
        }

        /// <summary>
        /// Same scaling as GetReducedCohesion, returning atan(cosψ·sinφ / (1 − sinψ·sinφ)) in
        /// degrees. With ψ = 0 and φ = 30° this gives atan(0.5) ≈ 26.57°, and with ψ = φ it gives
        /// φ. phiOutput is the scaled angle before the dilatancy reduction.
        /// </summary>
        private double GetReducedFrictionAngle(SoilProperties soil, double upliftFactor, out double phiOutput)
        {
            phiOutput = soil.FrictionAngle*upliftFactor;
            double frictionAngle = soil.FrictionAngle * upliftFactor * degreeToRadians;
            double dilatancy = soil.Dilatancy * upliftFactor * degreeToRadians;

            return System.Math.Atan((System.Math.Cos(dilatancy) * System.Math.Sin(frictionAngle)) / (1 - System.Math.Sin(dilatancy) * System.Math.Sin(frictionAngle))) * radiansToDegrees;
        }

        /// <summary>
        /// Maps an uplift value to a strength multiplier. An empty table or a value at or above the
        /// last entry gives 1.0 (not the last entry's factor), and a value at or below the first
        /// gives the first factor. Values in between are linearly interpolated; for example,
        /// entries (0.8, 0.5) and (1.2, 1.0) give 0.5 + 1.25 × 0.2 = 0.75 at 1.0.
        /// </summary>
        private double GetMultiplicationFactor(double upliftFactor)
        {
            if (upliftFactors.Count == 0)
            {
                return 1.0;
            }

            if (upliftFactor >= upliftFactors[upliftFactors.Count - 1].UpliftFactor)
            {
                return 1.0;
            }

            if (upliftFactor <= upliftFactors[0].UpliftFactor)
            {
                return upliftFactors[0].MultiplicationFactor;
            }

            for (int i = 1; i < upliftFactors.Count; i++)
            {
                if (upliftFactor <= upliftFactors[i].UpliftFactor && upliftFactor >= upliftFactors[i - 1].UpliftFactor)
                {
                    double upliftFactor1 = upliftFactors[i - 1].UpliftFactor;
                    double upliftFactor2 = upliftFactors[i].UpliftFactor;
                    double multiplicationFactor1 = upliftFactors[i - 1].MultiplicationFactor;
                    double multiplicationFactor2 = upliftFactors[i].MultiplicationFactor;

                    {
                        return ((multiplicationFactor1 - multiplicationFactor2) / (upliftFactor1 - upliftFactor2)) * (upliftFactor - upliftFactor1) + multiplicationFactor1;
                    }
                }
            }

            // Reached when no neighbouring pair brackets the value, such as a NaN input (every
            // comparison is false) or entries out of ascending order.
            throw new System.Exception("Uplift correctio factor could not be calculated");
        }

        /// <summary>
        /// Get discontinuous Z-vertices of shear stress calculation grid for the given horizontal
        /// </summary>
        /// <param name="x">X coordinate</param>
        /// <returns>Z values</returns>
        public double[] GetVerticalVertexesDiscontinuous(double x)
        {
            List<double> zValues = new List<double>();

            foreach (YieldStressCalculation yieldStressCalc in YieldStressCalculations)
            {
                zValues.AddRange(yieldStressCalc.YieldStressFieldCalculation.GetVerticalVertexesDiscontinous(x));
            }

            return zValues.ToArray();
        }

        /// <summary>
        /// Built on the first GetVertexPoints call and returned unchanged afterwards, even if the
        /// profile, waternets or loads change later.
        /// </summary>
        private Point2D[] vertexPoints;

        /// <summary>
        /// Gathers points where the computed fields can change: layer outlines, every stage's
        /// waternet points, the start and end of each load on the surface line, and the points
        /// where each stage's phreatic line and waternet lines cross that stage's own layers. The
        /// array is neither sorted nor deduplicated.
        /// </summary>
        public Point2D[] GetVertexPoints()
        {
            if (vertexPoints == null)
            {
                List<Point2D> changingPoints = new List<Point2D>();

                foreach (SoilLayer2D layer2D in SoilProfileCalculation.SoilProfile.Surfaces)
                {
                    foreach (var layerPoint in layer2D.GeometrySurface.OuterLoop.CalcPoints)
                    {
                        changingPoints.Add(layerPoint);
                    }
                }

                // A lazy query, evaluated again by each of the three loops over calcs, giving one
                // PorePressureCalculation per stage.
                var calcs = YieldStressCalculations.Select(p => p.PorePressureCalculation);
                foreach (PorePressureCalculation calc in calcs)
                {
                    Waternet waternet = calc.HydraulicPressureCalculation.Waternet;
                    if (waternet != null)
                    {
                        DeterminePointsAtXFromWaternet(changingPoints, waternet);
                    }
                }

                // Loads come only from this object's own PorePressureCalculation, not from each
                // stage.
                if (PorePressureCalculation.LoadsCalculation != null)
                {
                    foreach (UniformLoad uniformLoad in PorePressureCalculation.LoadsCalculation.UniformLoads)
                    {
                        Point2D pointStart = new Point2D(uniformLoad.XStart, SoilProfileCalculation.SoilProfile.Geometry.SurfaceLine.GetZatX(uniformLoad.XStart));
                        Point2D pointEnd = new Point2D(uniformLoad.XEnd, SoilProfileCalculation.SoilProfile.Geometry.SurfaceLine.GetZatX(uniformLoad.XEnd));
                        // Besides collecting points, this assigns the profile's surface line to
                        // each load, a side effect of the first call.
                        uniformLoad.SurfaceLine = SoilProfileCalculation.SoilProfile.Geometry.SurfaceLine;
                        changingPoints.Add(pointStart);
                        changingPoints.Add(pointEnd);
                    }

                    foreach (TreeOnSlope treeOnSlope in PorePressureCalculation.LoadsCalculation.TreeOnSlopes)
                    {
                        foreach (UniformLoad uniformLoad in treeOnSlope.UniformLoads)
                        {
                            Point2D pointStart = new Point2D(uniformLoad.XStart, SoilProfileCalculation.SoilProfile.Geometry.SurfaceLine.GetZatX(uniformLoad.XStart));
                            Point2D pointEnd = new Point2D(uniformLoad.XEnd, SoilProfileCalculation.SoilProfile.Geometry.SurfaceLine.GetZatX(uniformLoad.XEnd));
                            uniformLoad.SurfaceLine = SoilProfileCalculation.SoilProfile.Geometry.SurfaceLine;
                            changingPoints.Add(pointStart);
                            changingPoints.Add(pointEnd);
                        }
                    }
                }

                foreach (PorePressureCalculation porePressureCalculation in calcs)
                {
                    Waternet waternet = porePressureCalculation.HydraulicPressureCalculation.Waternet;
                    SoilProfile2D profile2D = porePressureCalculation.SoilProfileCalculation.SoilProfile;
                    if (waternet != null && waternet.PhreaticLine != null)
                    {
                        DeterminePointsAtXFromIntersectionPointsBetweenPhreaticLineAndLayers(changingPoints, waternet, profile2D);
                    }
                }

                foreach (PorePressureCalculation porePressureCalculation in calcs)
                {
                    Waternet waternet = porePressureCalculation.HydraulicPressureCalculation.Waternet;
                    SoilProfile2D profile2D = porePressureCalculation.SoilProfileCalculation.SoilProfile;
                    if (waternet != null)
                    {
                        DeterminePointsAtXFromIntersectionPointsBetweenWaterLinesAndLayers(changingPoints, waternet, profile2D);
                    }
                }

                vertexPoints = changingPoints.ToArray();
            }
            return vertexPoints;
        }

        /// <summary>
        /// Adds every computed point of the waternet lines, the phreatic line if present, and the
        /// head lines.
        /// </summary>
        private void DeterminePointsAtXFromWaternet(List<Point2D> changingPoints, Waternet waternetInput)
        {
            foreach (WaternetLine waternetLine in waternetInput.WaternetLineList)
            {
                foreach (var waternetPoint in waternetLine.CalcPoints)
                {
                    changingPoints.Add(waternetPoint);
                }
            }

            if (waternetInput.PhreaticLine != null)
            {
                foreach (var waternetPoint in waternetInput.PhreaticLine.CalcPoints)
                {
                    changingPoints.Add(waternetPoint);
                }
            }
            foreach (HeadLine headLine in waternetInput.HeadLineList)
            {
                foreach (var waternetPoint in headLine.CalcPoints)
                {
                    changingPoints.Add(waternetPoint);
                }
            }
        }

        /// <summary>
        /// Only crossings of the phreatic line with each layer's outer loop are added, not the
        /// line's own points.
        /// </summary>
        private void DeterminePointsAtXFromIntersectionPointsBetweenPhreaticLineAndLayers(List<Point2D> changingPoints, Waternet waternetInput, SoilProfile2D soilProfile)
        {
            foreach (SoilLayer2D layer2D in soilProfile.Surfaces)
            {
                IList<Point2D> intersectPoints = layer2D.GeometrySurface.OuterLoop.ClosedGeometryIntersectionXzPointsWithGeometryPointList(waternetInput.PhreaticLine.CalcPoints);
                for (int i = 0; i < intersectPoints.Count; i++)
                {
                    changingPoints.Add(intersectPoints[i]);
                }
            }
        }

        private void DeterminePointsAtXFromIntersectionPointsBetweenWaterLinesAndLayers(List<Point2D> changingPoints, Waternet waternetInput, SoilProfile2D soilProfile)
        {
            foreach (SoilLayer2D layer2D in soilProfile.Surfaces)
            {
                foreach (WaternetLine waternetLine in waternetInput.WaternetLineList)
                {
                    // Lines with this exact name are left out of the crossings, but their points
                    // were still added by DeterminePointsAtXFromWaternet.
                    if (waternetLine.Name != "Surface line")
                    {
                        IList<Point2D> intersectPoints = layer2D.GeometrySurface.OuterLoop.ClosedGeometryIntersectionXzPointsWithGeometryPointList(waternetLine.CalcPoints);
                        for (int i = 0; i < intersectPoints.Count; i++)
                        {
                            changingPoints.Add(intersectPoints[i]);
                        }
                    }
                }
            }
        }
    }
}
