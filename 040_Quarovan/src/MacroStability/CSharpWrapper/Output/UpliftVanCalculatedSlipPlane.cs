using Quarovan.MacroStability.CSharpWrapper.Water;

namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    /// <summary>
    /// Type that is used to obtain the calculated safety factor for a CalculationGrid
    /// It is part of <see cref="UpliftVanPreprocessingOutput"/> and <see cref="StabilityOutput"/>
    /// </summary>
    public class UpliftVanCalculatedSlipPlane : ICalculatedSlipPlane
    {
        /// <summary>
        /// This is the <see cref="Point2D"/> for the left center of a calculation grid
        /// </summary>
        public Point2D LeftCenter { get; set; }

        /// <summary>
        /// This is the <see cref="Point2D"/> for the right center of a calculation grid
        /// </summary>
        public Point2D RightCenter { get; set; }

        /// <summary>
        /// Represents the model: Entry and exit tangent is controlled by diameter..
        /// </summary>
        public double TangentHeight { get; set; }

        /// <summary>
        /// safety factor of the corresponding calculation grid: <see cref="LeftCenter"/> and <see cref="RightCenter"/>combination
        /// </summary>
        public double SafetyFactor { get; set; }
    }
}
