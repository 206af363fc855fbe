namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The result of a scenario of a regional (RW) calculation of a location.
    /// </summary>
    public partial class RWScenarioResult
    {
        public double SafetyFactor { get; set; }
    }
}
