/*
 * Computes a Bligh-style piping safety factor and, when that factor falls short, the size of a
 * berm (shoulder). Each override first runs the base calculation, which fills the shared state
 * this class reads: UpliftLocationAndResult, SoilProfile and entryPoint. The uplift point is taken
 * as the piping exit. The seepage length runs from the entry point to that exit and is divided by
 * a creep factor chosen from the uplifting layer's grain size, which gives HCritical. HCritical is
 * then compared with the net head across the cover layer.
 */
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Data
{
    public class PipingCalculatorBligh : PipingCalculator
    {
        /// <summary>
        /// Creep factor used when D70 is unknown or the computed D50 is below 150.
        /// </summary>
        private const double cBligh = 18.0;

        public PipingCalculatorBligh(ModelParametersForPLLines modelParametersForPLLines, double requiredSafetyFactor,
            System.Collections.Generic.IList<GaugePLLine> gaugePLLines, System.Collections.Generic.IList<Gauge> gauges, double upliftCriterion)
            : base(modelParametersForPLLines, requiredSafetyFactor, gaugePLLines, gauges, null, upliftCriterion)
        {
        }

        public override double? CalculatePipingFactor(Location location, Quarovan.Geotechnics.SurfaceLines.SurfaceLine2 surfaceLine, Quarovan.Geotechnics.Soils.SoilProfile1D soilProfile, double waterLevel)
        {
            // The return value is ignored; the call is needed only for the uplift and profile
            // state it sets.
            base.CalculatePipingFactor(location, surfaceLine, soilProfile, waterLevel);

            try
            {
                if (UpliftLocationAndResult != null)
                {
                    return 
                        CalculatePipingFactorAtLevel(location, waterLevel, 
                                                     surfaceLine.Geometry.GetZAtX(UpliftLocationAndResult.X));
                }

                // No uplift means no piping exit, so the default maximum factor is returned.
                return cDefaultMaxReturnValue;
            }
            catch (System.Exception exception)
            {
                // Every failure, including an invalid D70 rejected in
                // CalculatePipingFactorAtLevel, surfaces as this wrapper exception.
                throw new DamFailureMechanismeCalculatorException("An unexpected error occurred", exception);
            }
        }

        private static double CreepFactor(double? d70)
        {
            if (d70.HasValue)
            {
                // D50 is derived from D70 with a fixed ratio. The bands are: below 150 gives 18,
                // 150 up to 300 gives 15, and 300 or more gives 12.
                double d50 = D50DividedByD70 * d70.Value;
                if (d50 < 150.0)
                    return cBligh;
                if (d50 < 300.0)
                    return 15.0;
                return 12.0;
            }

            return cBligh;
        }

        public static double CalculateHCritical(double length, double? d70)
        {
            double creepFactor = CreepFactor(d70);
            // With a length of 36 and a null d70, the result is 36 / 18 = 2.0.
            double uCritical = length/creepFactor;

            return uCritical;
        }

        private double CalculatePipingFactorAtLevel(Location location, double waterLevel, double surfaceLevel)
        {
            double heightCoverLayer = DetermineHeightCoverLayer(surfaceLevel);
            var soilLayer1D = SoilProfile.GetLayerWithId(UpliftLocationAndResult.LayerWhereUpliftOccuresId);
            // Horizontal seepage length from the entry point to the uplift point.
            double length = UpliftLocationAndResult.X - entryPoint.X;
            // The exit level is never taken below the polder level.
            double effectiveHeight = System.Math.Max(location.PolderLevel, surfaceLevel);

            ThrowIfInvalidD70(soilLayer1D.Soil.DiameterD70);
            // D70 is multiplied by 1,000,000 before the creep factor bands are applied to it.
            HCritical = CalculateHCritical(length, 1000000.0*soilLayer1D.Soil.DiameterD70);
            // Net head is the water level minus the exit level, minus the fluidisation gradient
            // times the cover layer height.
            double pOfInflow = waterLevel - effectiveHeight - CDefaultFluidisationGradient*heightCoverLayer;
            double pipingFactor = DeterminePipingFactorWithUpperLimit(pOfInflow, HCritical);

            return pipingFactor;
        }

        public override PipingDesign CalculateDesignAtPoint(Location location, Quarovan.Geotechnics.SurfaceLines.SurfaceLine2 surfaceLine, Quarovan.Geotechnics.Soils.SoilProfile1D soilProfile, double waterLevel, Quarovan.Geometry.GeometryPoint point)
        {
            PipingDesign pipingDesign = base.CalculateDesignAtPoint(location, surfaceLine, soilProfile, waterLevel, point);

            if (UpliftLocationAndResult != null)
            {
                double pipingFactor = CalculatePipingFactorAtLevel(location, waterLevel, point.Z);

                // A design is produced only when the factor at the given point is below the
                // required safety factor.
                if (pipingFactor < requiredSafetyFactor)
                {
                    double phreaticLevel = UpliftLocationAndResult.Z;
                    double dikeToeAtPolderLevelZ = 
                        surfaceLine.CharacteristicPoints.GetGeometryPoint(Quarovan.Geotechnics.SurfaceLines.CharacteristicPointType.DikeToeAtPolder).Z;
                    double heightFromToeToPipingOutflow = phreaticLevel - dikeToeAtPolderLevelZ;

                    // The shoulder must reach from the dike toe up to the uplift point's Z, plus
                    // an extra margin.
                    pipingDesign.ShoulderHeightFromToe = heightFromToeToPipingOutflow + CalculateExtraShoulderHeight();
                    pipingDesign.PipingLengthFromToe = UpliftLocationAndResult.X - surfaceLine.GetDikeToeInward().X;

                    return pipingDesign;
                }				
            }

            // Null means either that no uplift was found or that the safety factor at the point is
            // already sufficient.
            return null;
        }

        [System.Serializable]
        public class PipingCalculatorBlighException : System.ApplicationException
        {
            public PipingCalculatorBlighException() { }
            public PipingCalculatorBlighException(string message) : base(message) { }
            public PipingCalculatorBlighException(string message, System.Exception inner) : base(message, inner) { }
            protected PipingCalculatorBlighException(
                System.Runtime.Serialization.SerializationInfo info,
                System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        }
    }
}
