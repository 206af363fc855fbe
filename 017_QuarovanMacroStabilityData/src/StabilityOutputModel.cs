/*
 * Holds a stability calculation's outcome: options, success, safety factor, minimum sliding curve,
 * log messages, version information and preprocessing output. The message list cannot be replaced,
 * only filled.
 */
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.SoilStress.Data;

namespace Quarovan.MacroStability.Data
{
    public class StabilityOutputModel
    {
        public ModelOptions ModelOption { get; set; }

        public bool Succeeded { get; set; }

        public double SafetyFactor { get; set; }

        public double ZValue { get; set; }

        public SlidingCurve MinimumSlidingCurve { get; set; }

        public List<LogMessage> LogMessages { get; } = new List<LogMessage>();

        public VersionInfo VersionInfo { get; set; } = new VersionInfo();

        public PreProcessingOutput PreProcessingOutput { get; set; } = new PreProcessingOutput();
    }
}
