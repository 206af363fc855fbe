using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.MacroStability.Data
{
    /// <summary>
    /// Slope stabilty output model
    /// </summary>
    public class StabilityOutputModel
    {
        /// <summary>
        /// Model option which was used to calculate. Can be Bishop/Fellenius/Spencer
        /// </summary>
        public ModelOptions ModelOption { get; set; }

        /// <summary>
        /// The safety factor
        /// </summary>
        public double SafetyFactor { get; set; }

        /// <summary>
        /// The Z-value at the minimim sliding curve
        /// </summary>
        public double ZValue { get; set; }

        /// <summary>
        /// The minimum sliding curve
        /// </summary>
        public SlidingCurve MinimumSlidingCurve { get; set; }

        /// <summary>
        /// Indicator if the calculation ended successfully or not. This will only be set upon result
        /// </summary>
        public bool Succeeded { get; set; }

        /// <summary>
        /// Calculated slip planes for input in visualization
        /// </summary>
        public List<ICalculatedSlipPlane> CalculatedSlipPlanes { get; set; }

        /// <summary>
        /// Messages of the log
        /// </summary>
        public List<LogMessage> LogMessages { get; } = new List<LogMessage>();

        /// <summary>
        /// Version info of the stability input model.
        /// </summary>
        public VersionInfo VersionInfo { get; set; } = new VersionInfo();

        /// <summary>
        /// PreProcessing output.
        /// </summary>
        public PreProcessingOutput PreProcessingOutput { get; set; } = new PreProcessingOutput();
    }
}
