using System.Collections.Generic;
using Quarovan.MacroStability.Data;
using Quarovan.MacroStability.Reliability.Io;

namespace Quarovan.MacroStability.Reliability.Data
{
    /// <summary>
    /// A design point is the final output of reliability analysis.
    /// It contains all essential information on the calculated reliability.
    /// </summary>
    public class DesignPoint
    {
        /// <summary>
        /// Gets or sets the water level corresponding to <see cref="DesignPoint.Beta"/>.
        /// </summary>
        public double WaterLevel { get; set; }

        /// <summary>
        /// Gets or sets the convergence information.
        /// </summary>
        public ConvergenceInfo ConvergenceInfo { get; set; }

        /// <summary>
        /// Gets or sets the reliability index (Beta).
        /// </summary>
        public double Beta { get; set; }

        /// <summary>
        /// Gets or sets the probability of failure (P(F)).
        /// </summary>
        public double ProbabilityFailure { get; set; }

        /// <summary>
        /// Gets the alphas.
        /// </summary>
        public List<DesignPointAlpha> Alphas { get; } = new List<DesignPointAlpha>();

        /// <summary>
        /// Gets or sets the sliding curves.
        /// </summary>
        public SlidingCurve SlidingCurve { get; set; }

        /// <summary>
        /// Gets or sets the reliability slip planes.
        /// </summary>
        /// <value>
        /// The reliability slip planes.
        /// </value>
        public List<IReliabilitySlipPlane> ReliabilitySlipPlanes { get; set; }

        /// <summary>
        /// Gets the contributing design points. This list is used for collecting the design points
        /// together before the design point calculation. During a design point calculation the list
        /// is not used.
        /// </summary>
        public List<DesignPoint> ContributingDesignPoints { get; } = new List<DesignPoint>();
    }
}
