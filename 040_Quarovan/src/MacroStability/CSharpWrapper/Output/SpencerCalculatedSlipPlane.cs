using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    /// <summary>
    /// Type that is used to obtain the calculated safety factor for a SlipPlane
    /// It is part of <see cref="SpencerPreprocessingOutput"/> and <see cref="StabilityOutput"/>
    /// </summary>
    public class SpencerCalculatedSlipPlane : ICalculatedSlipPlane
    {
        /// <summary>
        /// This list of <see cref="Point2D"/> describes the slip plane for which the safety factor is calculated
        /// </summary>
        public List<Point2D> SlipPlane { get; set; }

        /// <summary>
        /// safety factor of the corresponding <see cref="SlipPlane"/>>
        /// </summary>
        public double SafetyFactor { get; set; }
    }
}
