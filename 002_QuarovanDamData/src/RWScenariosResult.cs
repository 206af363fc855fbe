using System.Collections.Generic;
using Quarovan.Standard;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The regional scenarios of a regional assessment.
    /// </summary>
    public enum ScenarioType
    {
        Scenario01,
        Scenario02,
        Scenario03,
        Scenario04,
        Scenario05,
    }

    /// <summary>
    /// The result of a regional scenario for one soil profile (with its probability of occurrence).
    /// </summary>
    public class RWScenarioProfileResult
    {
        public ScenarioType ScenarioType { get; set; }
        public SoilGeometryProbability SoilGeometryProbability { get; set; }
        public double SafetyFactor { get; set; }
        public CalculationResult CalculationResult { get; set; }
    }

    /// <summary>
    /// The result of a regional scenario: its profile results; its safety factor is the lowest of them.
    /// </summary>
    public partial class RWScenarioResult
    {
        public ScenarioType ScenarioType { get; set; }
        public List<RWScenarioProfileResult> RWScenarioProfileResults { get; } = new List<RWScenarioProfileResult>();
        public CalculationResult CalculationResult { get; set; }
    }

    /// <summary>
    /// The results of the regional scenarios of a location.
    /// </summary>
    public class RWScenariosResult
    {
        public List<RWScenarioResult> RWScenarioResults { get; } = new List<RWScenarioResult>();
    }
}
