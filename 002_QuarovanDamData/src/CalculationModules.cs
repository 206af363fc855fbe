namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Class holding the information with respect to the calculation modules.
    /// </summary>
    public class CalculationModules
    {
        /// <summary>
        /// Gets or sets the stability inside.
        /// </summary>
        /// <value>
        /// The stability inside.
        /// </value>
        public bool StabilityInside { get; set; }

        /// <summary>
        /// Gets or sets the stability outside.
        /// </summary>
        /// <value>
        /// The stability outside.
        /// </value>
        public bool StabilityOutside { get; set; }

        /// <summary>
        /// Gets or sets the piping WTI.
        /// </summary>
        /// <value>
        /// The piping WTI.
        /// </value>
        public bool PipingWti { get; set; }

        /// <summary>
        /// Gets or sets the piping bligh.
        /// </summary>
        /// <value>
        /// The piping bligh.
        /// </value>
        public bool PipingBligh { get; set; }

        /// <summary>
        /// Gets or sets the piping sellmeijer.
        /// </summary>
        /// <value>
        /// The piping sellmeijer.
        /// </value>
        public bool PipingSellmeijer { get; set; }

        /// <summary>
        /// Gets or sets the probabilistic piping sellmeijer.
        /// </summary>
        public bool PipingSellmeijerProbabilistic { get; set; }

        /// <summary>
        /// Gets or sets the piping IJkdijk.
        /// </summary>
        public bool PipingIJkdijk { get; set; }

        /// <summary>
        /// Gets or sets the overtopping.
        /// </summary>
        public bool Overtopping { get; set; }

    }
}
