using Quarovan.MacroStability.CSharpWrapper.Water;

namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    /// <summary>
    /// Type that is used to obtain the calculated safety factor for a BishopCalculationCircle
    /// It is part of <see cref="BishopPreprocessingOutput"/> and <see cref="StabilityOutput"/>
    /// </summary>
    public class BishopCalculatedSlipPlane : ICalculatedSlipPlane
    {
        /// <summary>
        /// This is the <see cref="Point2D"/> for the center of the <see cref="Point2D"/>
        /// </summary>
        public Point2D Center { get; set; }

        /// <summary>
        /// This is the radius of the <see cref="Point2D"/>
        /// </summary>
        public double Radius { get; set; }

        /// <summary>
        /// safety factor of the corresponding <see cref="Center"/> and <see cref="Radius"/> combination
        /// </summary>
        public double SafetyFactor { get; set; }
    }
}
