using Quarovan.Geo.Common.Standard;

namespace Quarovan.MacroStability.Preprocessing
{
    /// <summary>
    /// Conditions that determine the search area
    /// </summary>
    public class SearchAreaConditions
    {
        /// <summary>
        /// Gets or sets the automatic search area.
        /// </summary>
        /// <value>
        /// The automatic search area.
        /// </value>
        public bool AutoSearchArea { get; set; } = true;

        /// <summary>
        /// Enables automatic tangent lines
        /// </summary>
        public bool AutoTangentLines { get; set; }

        /// <summary>
        /// Only above the Pleistocene
        /// </summary>
        public bool OnlyAbovePleistoceen { get; set; }

        /// <summary>
        /// Automatic Forbidden Zone
        /// </summary>
        public bool AutomaticForbiddenZones { get; set; }

        /// <summary>
        /// Use the automatic calculation of Boundaries for generic algorithm
        /// </summary>
        public bool AutoGeneticAlgorithmOptions { get; set; }

        /// <summary>
        /// Use the automatic calculation of Boundaries for Levenberg-Marquardt
        /// </summary>
        public bool AutoLevenbergMarquardtOptions { get; set; }

        /// <summary>
        /// The maximum spacing between boundaries
        /// </summary>
        [Unit(UnitType.Area)]
        public double MaxSpacingBetweenBoundaries { get; set; } = 10;

        /// <summary>
        /// Position of sliding plane
        /// </summary>
        public SlipPlanePosition SlipPlanePosition { get; set; } = SlipPlanePosition.High;
    }
}
