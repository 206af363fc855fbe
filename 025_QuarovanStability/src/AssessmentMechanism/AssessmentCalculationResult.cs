namespace Quarovan.AssessmentMechanism
{
    /// <summary>
    /// The result of one assessment calculation at a location, for one scenario.
    /// </summary>
    public class AssessmentCalculationResult
    {
        public AssessmentScenario Scenario { get; set; }

        public double SafetyFactor { get; set; } = double.NaN;
    }
}
