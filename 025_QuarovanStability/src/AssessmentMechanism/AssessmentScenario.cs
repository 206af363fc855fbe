using Quarovan.Standard.Scenarios;

namespace Quarovan.AssessmentMechanism
{
    /// <summary>
    /// A scenario of an assessment at a location: values of location and model properties that
    /// hold together, with the probability that the scenario occurs.
    /// </summary>
    public class AssessmentScenario : Scenario<object>
    {
        public string Name { get; set; }

        public double Probability { get; set; } = 1.0;

        public override string ToString()
        {
            return Name ?? base.ToString();
        }
    }
}
