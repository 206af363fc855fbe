using Quarovan.Geo.Common.Standard;

namespace Quarovan.MacroStability.Preprocessing
{
    /// <summary>
    /// Conditions for the search area
    /// </summary>
    public class SearchAreaConditions
    {
        /// <summary>
        /// Gets or sets a value indicating whether [automatic search area].
        /// </summary>
        /// <value>
        /// <c>true</c> if [automatic search area]; otherwise, <c>false</c>.
        /// </value>
        public bool AutoSearchArea { get; set; } = true;

        /// <summary>
        /// Gets or sets the maximum spacing between boundaries.
        /// </summary>
        /// <value>
        /// The maximum spacing between m.boundaries.
        /// </value>
        [Unit(UnitType.Length)]
        public double MaxSpacingBetweenBoundaries { get; set; } = 10.0;

        /// <summary>
        /// Gets or sets whether the tangentlines should be changed based on the geometry
        /// </summary>
        /// <value>
        /// The automatic tangent lines.
        /// </value>
        public bool AutoTangentLines { get; set; }

        /// <summary>
        /// Gets or sets the slip plane position.
        /// </summary>
        /// <value>
        /// The slip plane position.
        /// </value>
        public SlipPlanePosition SlipPlanePosition { get; set; } = SlipPlanePosition.High;

        /// <summary>Gets or sets a value indicating whether the slip plane does not enter a material above a Pleistoceen layer.</summary>
        /// <value>
        ///   <see langword="true" /> if [only above ple]; otherwise, <see langword="false" />.
        /// </value>
        public bool OnlyAbovePleistoceen { get; set; }

        /// <summary>
        /// Gets or sets whether forbidden zones should be determined based on the geometry
        /// </summary>
        /// <value>
        /// <c>true</c> if [automatic forbidden zones]; otherwise, <c>false</c>.
        /// </value>
        public bool AutomaticForbiddenZones { get; set; }

        /// <summary>
        /// Gets or sets whether genetic algorithm options should be automatically adapted.
        /// </summary>
        /// <value>
        /// <c>true</c> if [automatic genetic algorithm options]; otherwise, <c>false</c>.
        /// </value>
        public bool AutoGeneticAlgorithmOptions { get; set; }

        /// <summary>
        /// Gets or sets whether Levenberg Marquardt options should be adapted automatically
        /// </summary>
        /// <value>
        ///   <c>true</c> if [automatic Levenberg Marquardt options]; otherwise, <c>false</c>.
        /// </value>
        public bool AutoLevenbergMarquardtOptions { get; set; }
    }
}
