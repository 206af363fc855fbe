namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The result of a scenario of a regional (RW) calculation of a location.
    /// </summary>
    public class RWScenarioResult
    {
        public double SafetyFactor { get; set; }
    }
}
