using System;
using Quarovan.Geometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// This class is the engine implementation to calculate the piping two foces internal service agent.
    /// </summary>
    public class PipingCalculatorSellmeijer2Forces : PipingCalculator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PipingCalculatorSellmeijer2Forces"/> class.
        /// </summary>
        /// <param name="modelParametersForPLLines">The model parameters for the PL lines.</param>
        /// <param name="requiredSafetyFactor">The required safety factor.</param>
        /// <param name="gaugePLLines">The gauge P lines.</param>
        /// <param name="gauges">The gauges and their HeadInPolders</param>
        /// <param name="upliftCriterion">The uplift criterion.</param>
        public PipingCalculatorSellmeijer2Forces(ModelParametersForPLLines modelParametersForPLLines,
          double requiredSafetyFactor, IList<GaugePLLine> gaugePLLines, IList<Gauge> gauges, double upliftCriterion)
            : base(modelParametersForPLLines, requiredSafetyFactor, gaugePLLines, gauges, null, upliftCriterion)
        {
        }

        /// <summary>
        /// This method calculates the <see cref="PipingCalculator"/> factor.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="surfaceLine">The surface line.</param>
        /// <param name="soilProfile">The soil profile.</param>
        /// <param name="waterLevel">The water level.</param>
        /// <returns>The piping factor.</returns>
        public override double? CalculatePipingFactor(Location location, SurfaceLine2 surfaceLine, SoilProfile1D soilProfile, double waterLevel)
        {
            //call core logic
            base.CalculatePipingFactor(location, surfaceLine, soilProfile, waterLevel);
            // Only the code in this try block is wrapped; exceptions thrown by the base
            // calculation above propagate unchanged.
            try
            {
                if (UpliftLocationAndResult != null)
                {
                    // The level is the surface height at the uplift x, so the factor is judged
                    // where uplift was found.
                    return CalculatePipingFactorAtLevel(location, waterLevel, surfaceLine.Geometry.GetZAtX(UpliftLocationAndResult.X));
                }

                // Without uplift no piping check applies, and this fixed high value stands for "no
                // piping risk".
                return cDefaultMaxReturnValue;
            }
            catch (Exception ex)
            {
                throw new PipingCalculatorSellmeijer2ForcesException("An unexpected error occurred", ex);
            }
        }

        private static double Factor(double whitesConstant, double beddingAngle)
        {
            // Angles are converted to radians first; Math.Tan works in radians.
            double result = (Math.PI / 3) * whitesConstant * CGammaPDividedByGammaW * Math.Tan(cDegreeToRadian * beddingAngle);
            return result;
        }

        private static double FRes(double whitesConstant, double beddingAngle)
        {
            double result = Factor(whitesConstant, beddingAngle) * Math.Pow(0.6898554934282183, 0.35);
            return result;
        }

        private static double FScale(double d70, double length, double permeability)
        {
            double muWater = 1.3557594291539245E-07;
            // The exponent 0.333 only approximates one third, so results differ slightly from a
            // calculation that uses an exact cube root.
            double result = Math.Pow(d70 / 207.921052631579, 0.39) * 207.921052631579 * 1E-6 / Math.Pow(permeability * muWater * length, 0.333);
            return result;
        }

        private static double FGeom(double dSandlayer, double length)
        {
            // Despite its name, this variable holds the sand-layer thickness divided by the
            // seepage length.
            double d70DividedByL = dSandlayer / length;
            
            // When dSandlayer equals length, the ratio is 1 and the exponent divides by zero; the
            // ratio must stay different from 1.
            double result = 0.87 * Math.Pow(d70DividedByL, 0.28 / (Math.Pow(d70DividedByL, 2.8) - 1) + 0.04);
            return result;
        }

        private static double HcDividedByLNew(double whitesConstant, double beddingAngle, double d70, double length, double permeability, double dSandlayer)
        {
            // The critical gradient is the product of the resistance, scale and geometry factors;
            // CalculateHCritical multiplies it by length to get a head.
            double result = FRes(whitesConstant, beddingAngle) * FScale(d70, length, permeability) * FGeom(dSandlayer, length);
            return result;
        }

        /// <summary>
        /// Method to Calculate HCritical.
        /// </summary>
        /// <param name="whitesConstant">The white's Constant.</param>
        /// <param name="beddingAngle">The bedding Angle.</param>
        /// <param name="d70">The d70</param>
        /// <param name="length">The length.</param>
        /// <param name="permeability">The permeability.</param>
        /// <param name="dSandlayer">The sand layer depth.</param>
        /// <returns>The HCritical value.</returns>
        public static double CalculateHCritical(double whitesConstant, double beddingAngle, double d70, double length, double permeability, double dSandlayer)
        {
            //Calculation of h given the hc/l ratio
            double hc = HcDividedByLNew(whitesConstant, beddingAngle, d70, length, permeability, dSandlayer) * length;
            return hc;
        }

        /// <summary>
        /// This method calculates the piping factor for the surface level.
        /// </summary>
        /// <param name="location">The location for calculation.</param>
        /// <param name="waterLevel">The water level for calculation.</param>
        /// <param name="surfaceLevel">The surface level.</param>
        /// <returns>The piping factor.</returns>
        private double CalculatePipingFactorAtLevel(Location location, double waterLevel, double surfaceLevel)
        {
            //Definition of input based on the model
            PipingCalculatorInput inputParameters = DefinePipingInputFromModel();

            //Determining heightCoverLayer with SurfaceLevel input and the model (initially used total model to do this)
            double heightCoverLayer = DetermineHeightCoverLayer(surfaceLevel);

            // The uplift layer and the layers linked to it are merged into one equivalent aquifer,
            // giving the D70, permeability and thickness used below.
            var combiner = new SoilProfile1DAquiferLayerCombiner(SoilProfile);
            var aquiferLayerParameter = combiner.CombineLayers(UpliftLocationAndResult.LayerWhereUpliftOccuresId);

            // D70 is multiplied by 1e6 before the call, so this formula receives it in
            // micrometres.
            HCritical = CalculateHCritical(inputParameters.WhitesConstant, inputParameters.BeddingAngle,
                aquiferLayerParameter.D70 * 1000000, inputParameters.Length, aquiferLayerParameter.PermeabilityKx,
                aquiferLayerParameter.Height);

            //Transition to water level and piping calculation(is valid for both model)
            double upliftOccurrenceLevel = Math.Max(location.PolderLevel, surfaceLevel);
            // Example: water level 5.0, surface -0.5, polder -1.0 gives a level of -0.5, so the
            // head is 5.5 minus the fluidisation gradient times the cover height.
            double Hintree = waterLevel - upliftOccurrenceLevel - CDefaultFluidisationGradient * heightCoverLayer;

            //Determining the piping factor
            double pipingFactor = DeterminePipingFactorWithUpperLimit(Hintree, HCritical);

            return pipingFactor;
        }

        /// <summary>
        /// This method Calculates the <see cref="PipingCalculator"/> design at a point.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="surfaceLine">The surface line.</param>
        /// <param name="soilProfile">The soil profile.</param>
        /// <param name="waterLevel">The water level.</param>
        /// <param name="point">The point.</param>
        /// <returns>A piping design instance.</returns>
        public override PipingDesign CalculateDesignAtPoint(Location location, SurfaceLine2 surfaceLine, SoilProfile1D soilProfile, double waterLevel, GeometryPoint point)
        {
            // The base call fills UpliftLocationAndResult and SoilProfile, which the rest of this
            // method relies on.
            var design = base.CalculateDesignAtPoint(location, surfaceLine, soilProfile, waterLevel, point);

            if (UpliftLocationAndResult != null)
            {
                //Recalculate piping factor using point z value
                double pipingFactor = CalculatePipingFactorAtLevel(location, waterLevel, point.Z);

                // A design is produced only when the point falls short of the required factor;
                // otherwise null is returned.
                if (pipingFactor < requiredSafetyFactor)
                {
                    //Shoulder height calculation
                    double heightOfUpliftOccurence = UpliftLocationAndResult.Z - surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).Z; //Distance from toe
                    design.ShoulderHeightFromToe = heightOfUpliftOccurence + CalculateExtraShoulderHeight();
                    // This is the horizontal distance from the inward dike toe to the uplift
                    // point.
                    design.PipingLengthFromToe = UpliftLocationAndResult.X - surfaceLine.GetDikeToeInward().X; 
                    return design;
                }
            }
            // Null means either no uplift or a factor that is already sufficient; callers cannot
            // tell these two cases apart.
            return null;
        }

        /// <summary>
        /// Class for exceptions for PipingCalculationSellmeijer2Forces
        /// </summary>
        [Serializable]
        public class PipingCalculatorSellmeijer2ForcesException : ApplicationException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="PipingCalculatorSellmeijer2ForcesException"/> class.
            /// </summary>
            public PipingCalculatorSellmeijer2ForcesException()
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="PipingCalculatorSellmeijer2ForcesException"/> class with a specified error message.
            /// </summary>
            /// <param name="message">The message.</param>
            public PipingCalculatorSellmeijer2ForcesException(string message)
                : base(message)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="PipingCalculatorSellmeijer2ForcesException"/> with a specified error message and a reference to the inner exception that is the cause of this exception.
            /// </summary>
            /// <param name="message">The message.</param>
            /// <param name="inner">The inner.</param>
            public PipingCalculatorSellmeijer2ForcesException(string message, Exception inner) : base(message, inner)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="PipingCalculatorSellmeijer2ForcesException"/> class.
            /// </summary>
            /// <param name="info">The serialization info.</param>
            /// <param name="context">The streaming context.</param>
            protected PipingCalculatorSellmeijer2ForcesException(SerializationInfo info, StreamingContext context) : base(info, context)
            {
            }
        }
    }
}
