namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Class that describes the input conditions for setting a search area based upon the soil and stability input
    /// </summary>
    public class SearchAreaConditions
    {
        /// <summary>
        /// Gets or sets a value indicating whether the search area and entry - and exit boundaries should be determined automatically. 
        /// At least AutoSearchArea or AutoEntryAndExitArea should be set to true if you aren't using a path.
        /// </summary>
        public bool AutoSearchArea { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the tangent lines should be determined automatically.
        /// </summary>
        public bool AutoTangentLines { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the tangent lines are above the Pleistocene layer.
        /// </summary>
        public bool OnlyAbovePleistoceen { get; set; }

        /// <summary>
        /// Gets or sets the max allowed length between the boundaries within the search area if AutoSearchArea is set to true. The value is in meters.
        /// </summary>
        public double MaxSpacingBetweenBoundaries { get; set; } = 10.0;

        /// <summary>
        /// Gets or sets a value indicating whether the automatic settings of forbidden zones are used.
        /// </summary>
        public bool AutomaticForbiddenZones { get; set; }

        /// <summary>
        /// Gets or sets the how high or low the slip plane will be relative to the boundaries on auto generated slip planes at the search area.
        /// </summary>
        public SearchAreaConditionsSlipPlanePosition SlipPlanePosition { get; set; } = SearchAreaConditionsSlipPlanePosition.High;

        /// <summary>
        /// Gets or sets number of tangent lines to be calculated automatically.
        /// </summary>
        public int TangentLineNumber { get; set; } = 1;

        /// <summary>
        /// Gets or sets the top of height of automatic tangent Line generation.
        /// </summary>
        public double TangentLineZTop { get; set; }

        /// <summary>
        /// Gets or sets the bottom of height of automatic tangent Line generation.
        /// </summary>
        public double TangentLineZBottom { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the genetic algorithm options will get automatic options.
        /// </summary>
        public bool AutoGeneticAlgorithmOptions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Levenberg-Marquardt options will get automatic options.
        /// </summary>
        public bool AutoLevenbergMarquardtOptions { get; set; }
    }
}
