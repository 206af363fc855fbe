/*
 * Groups a piping factor and critical head for each of Bligh, Sellmeijer, Sellmeijer 4 forces and
 * WTI 2017, plus the exit point X and the uplift and heave factors, with the calculation's name
 * and subfolder.
 */
namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The piping results of one soil profile of a scenario.
    /// </summary>
    public struct PipingResults
    {
        public string CalculationName { get; set; }
        public string CalculationSubDir { get; set; }
        /// <summary>
        /// Each value is nullable and can stay unset; a default PipingResults has every one of them
        /// null.
        /// </summary>
        public double? BlighPipingFactor { get; set; }
        public double? BlighHCritical { get; set; }
        public double? Sellmeijer4ForcesPipingFactor { get; set; }
        public double? Sellmeijer4ForcesHCritical { get; set; }
        public double? SellmeijerPipingFactor { get; set; }
        public double? SellmeijerHCritical { get; set; }
        public double? Wti2017PipingFactor { get; set; }
        public double? Wti2017HCritical { get; set; }
        public double? PipingExitPointX { get; set; }
        public double? UpliftFactor { get; set; }
        public double? HeaveFactor { get; set; }
    }
}
