using System;
using System.Runtime.Serialization;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geometry;
using System.Collections.Generic;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// This class represents the Sellmeijer 4 forces calculator.
    /// </summary>
    public class PipingCalculatorSellmeijer4Forces : PipingCalculator
    {
        /// <summary>
        /// This is the factor determining the Uplift pressure. such that U = cBligh . delta H.
        /// </summary>
        private const double cBligh = 18;

        /// <summary>
        /// Initializes a new instance of the <see cref="PipingCalculatorSellmeijer4Forces"/> class.
        /// </summary>
        /// <param name="modelParametersForPLLines">The model parameters for the PL lines.</param>
        /// <param name="requiredSafetyFactor">The required safety factor.</param>
        /// <param name="gaugePLLines">The gauge P lines.</param>
        /// <param name="gauges">The gauges and their HeadInPolders</param>
        /// <param name="requiredUpliftFactor">The uplift criterion.</param>
        public PipingCalculatorSellmeijer4Forces(ModelParametersForPLLines modelParametersForPLLines,
           double requiredSafetyFactor, IList<GaugePLLine> gaugePLLines, IList<Gauge> gauges, double requiredUpliftFactor)
            : base(modelParametersForPLLines, requiredSafetyFactor, gaugePLLines, gauges, null, requiredUpliftFactor)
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
            // As in the 2-forces variant, errors in the base calculation are not wrapped by this
            // handler.
            try
            {
                if (UpliftLocationAndResult != null)
                {
                    return CalculatePipingFactorAtLevel(location, waterLevel, surfaceLine.Geometry.GetZAtX(UpliftLocationAndResult.X));
                }

                // This high value marks a location without uplift, the same as in the 2-forces
                // variant.
                return cDefaultMaxReturnValue;
            }
            catch (Exception ex)
            {
                throw new PipingCalculatorSellmeijer4ForcesException("An unexpected error occurred", ex);
            }
        }

        /// <summary>
        /// Method to calculate the Term Ln C.
        /// </summary>
        /// <param name="whitesConstant">The white's Constant.</param>
        /// <param name="beddingAngle">The bedding Angle.</param>
        /// <param name="d70">The d70</param>
        /// <param name="length">The length.</param>
        /// <param name="permeability">The permeability.</param>
        /// <param name="waterViscosity">The water Viscosity.</param>
        /// <returns>The term lnC.</returns>
        public static double TermLnC(double whitesConstant, double beddingAngle, double d70, double length, double permeability, double waterViscosity)
        {
            // Math.Log with base Math.E is the natural logarithm; TermC must be positive or the
            // result is NaN.
            double result = 0.68 - 0.1 * Math.Log(TermC(whitesConstant, beddingAngle, d70, length, permeability, waterViscosity), Math.E);
            return result;
        }

        /// <summary>
        /// Method to calculate term C.
        /// </summary>
        /// <param name="whitesConstant">The white's Constant.</param>
        /// <param name="beddingAngle">The bedding Angle.</param>
        /// <param name="d70">The d70</param>
        /// <param name="length">The length.</param>
        /// <param name="permeability">The permeability.</param>
        /// <param name="waterViscosity">The water Viscosity.</param>
        /// <returns>The term C.</returns>
        public static double TermC(double whitesConstant, double beddingAngle, double d70, double length, double permeability, double waterViscosity)
        {
            double kIntrinsic = KIntrinisc(permeability, waterViscosity);
            // One over kIntrinsic times length, raised to one third. The cast keeps 1 / 3 from
            // becoming integer division, which would give 0.
            double powerTerm2 = Math.Pow(1 / (kIntrinsic * length), (double)1 / 3);
            // d70 arrives in micrometres (it was multiplied by 1e6), and 1E-6 converts it back to
            // metres here.
            double result = whitesConstant * (d70 * 1E-6) * powerTerm2;
            // beddingAngle is not used in this term, even though it is passed in.
            return result;
        }

        /// <summary>
        /// Method to calculate term alpha.
        /// </summary>
        /// <param name="length">The length.</param>
        /// <param name="dSandlayer">The sand layer.</param>
        /// <returns>The term Alpha.</returns>
        public static double TermAlpha(double length, double dSandlayer)
        {
            double d70DividedByL = dSandlayer / length;

            // Unlike FGeom in the 2-forces variant, there is no 0.87 factor and no +0.04 in the
            // exponent; a ratio of 1 still divides by zero.
            double result = Math.Pow(d70DividedByL, 0.28 / ((Math.Pow(d70DividedByL, 2.8) - 1)));
            return result;
        }

        /// <summary>
        /// Method to calculate HcDividedByL new.
        /// </summary>
        /// <param name="whitesConstant">The white's Constant.</param>
        /// <param name="beddingAngle">The bedding Angle.</param>
        /// <param name="d70">The d70</param>
        /// <param name="length">The length.</param>
        /// <param name="permeability">The permeability.</param>
        /// <param name="dSandlayer">The sand layer.</param>
        /// <param name="waterViscosity">The water Viscosity.</param>
        /// <returns>The HcDividedByL.</returns>
        private static double HcDividedByLNew(double whitesConstant, double beddingAngle, double d70, double length, double permeability, double dSandlayer, double waterViscosity)
        {
            // TermC is computed twice here, once directly and once inside TermLnC; both calls take
            // the same inputs.
            return TermAlpha(length, dSandlayer) *
                   TermC(whitesConstant, beddingAngle, d70, length, permeability, waterViscosity) *
                   CGammaPDividedByGammaW * Math.Tan(cDegreeToRadian * beddingAngle) *
                   TermLnC(whitesConstant, beddingAngle, d70, length, permeability, waterViscosity);
        }

        /// <summary>
        /// Method to Calculate HCritical.
        /// </summary>
        /// <param name="whitesConstant">The white's Constant.</param>
        /// <param name="beddingAngle">The bedding Angle.</param>
        /// <param name="d70">The d70</param>
        /// <param name="length">The length.</param>
        /// <param name="permeability">The permeability.</param>
        /// <param name="dSandlayer">The sand layer.</param>
        /// <param name="waterViscosity">The water Viscosity.</param>
        /// <returns>The HCritical value.</returns>
        public static double CalculateHCritical(double whitesConstant, double beddingAngle, double d70, 
            double length, double permeability, double dSandlayer, double waterViscosity)
        {
            //Calculation of h given the hc/l ratio
            double hc = HcDividedByLNew(whitesConstant, beddingAngle, d70, length, permeability, dSandlayer, waterViscosity) * length;
            return hc;
        }

        /// <summary>
        /// This method calculates the piping factor for the surface level.
        /// </summary>
        /// <param name="surfaceLevel">The surface level.</param>
        /// <param name="waterLevel">The water level for calculation.</param>
        /// <param name="location">The location for calculation.</param>
        /// <returns></returns>
        private double CalculatePipingFactorAtLevel(Location location, double waterLevel, double surfaceLevel)
        {
            PipingCalculatorInput inputParameters = DefinePipingInputFromModel();

            //Determining heightCoverLayer with SurfaceLevel input and the model (initially used total model to do this)
            double heightCoverLayer = DetermineHeightCoverLayer(surfaceLevel);

            var combiner = new SoilProfile1DAquiferLayerCombiner(SoilProfile);
            var aquiferLayerParameter = combiner.CombineLayers(UpliftLocationAndResult.LayerWhereUpliftOccuresId);
            // Unlike the 2-forces variant, this one also passes the water viscosity from the model
            // input.
            HCritical = CalculateHCritical(inputParameters.WhitesConstant, inputParameters.BeddingAngle, aquiferLayerParameter.D70 * 1000000, inputParameters.Length, aquiferLayerParameter.PermeabilityKx, aquiferLayerParameter.Height, inputParameters.WaterViscosity);

            //Transition to water level and piping calculation(is valid for both model)
            var upliftOccurrenceLevel = Math.Max(location.PolderLevel, surfaceLevel);
            // The same head as the 2-forces variant: water level minus the outflow level minus the
            // fluidisation gradient times the cover height.
            var Hintree = waterLevel - upliftOccurrenceLevel - CDefaultFluidisationGradient * heightCoverLayer;

            var pipingFactor = DeterminePipingFactorWithUpperLimit(Hintree, HCritical);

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
            // The base call sets UpliftLocationAndResult, which the check below depends on.
            var design = base.CalculateDesignAtPoint(location, surfaceLine, soilProfile, waterLevel, point);

            if (UpliftLocationAndResult != null)
            {
                //Recalculate piping factor using point z value
                double pipingFactor = CalculatePipingFactorAtLevel(location, waterLevel, point.Z);

                // Shoulder sizing happens only when the point fails the required safety factor.
                if (pipingFactor < requiredSafetyFactor)
                {
                    //Shoulder height calculation
                    double heightOfUpliftOccurence = UpliftLocationAndResult.Z - surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).Z; //Distance from toe
                    // The total shoulder height is the uplift height above DikeToeAtPolder plus the extra
                    // height the base calculator adds.
                    design.ShoulderHeightFromToe = heightOfUpliftOccurence + CalculateExtraShoulderHeight();
                    design.PipingLengthFromToe = UpliftLocationAndResult.X - surfaceLine.GetDikeToeInward().X;
                    return design;
                }
            }

            // Null covers both "no uplift" and "safe enough".
            return null;
        }

        /// <summary>
        /// Class for exceptions for PipingCalculationSellmeijer4Forces
        /// </summary>
        [Serializable]
        public class PipingCalculatorSellmeijer4ForcesException : ApplicationException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="PipingCalculatorSellmeijer4ForcesException"/> class.
            /// </summary>
            public PipingCalculatorSellmeijer4ForcesException()
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="PipingCalculatorSellmeijer4ForcesException"/> class with a specified error message.
            /// </summary>
            /// <param name="message">The message.</param>
            public PipingCalculatorSellmeijer4ForcesException(string message)
                : base(message)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="PipingCalculatorSellmeijer4ForcesException"/> with a specified error message and a reference to the inner exception that is the cause of this exception.
            /// </summary>
            /// <param name="message">The message.</param>
            /// <param name="inner">The inner.</param>
            public PipingCalculatorSellmeijer4ForcesException(string message, Exception inner) : base(message, inner)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="PipingCalculatorSellmeijer4ForcesException"/> class.
            /// </summary>
            /// <param name="info">The serialization info.</param>
            /// <param name="context">The streaming context.</param>
            protected PipingCalculatorSellmeijer4ForcesException(SerializationInfo info, StreamingContext context) : base(info, context)
            {
            }
        }
    }
}
