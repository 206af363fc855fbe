/*
 * Evaluates the given scenarios in list order. Each scenario is applied before its delegate call
 * and unapplied after it, and no further scenario starts once Stop has been requested.
 */
using System.Collections.Generic;
using Quarovan.Standard.Scenarios;

namespace Quarovan.Probabilistic.Calculation
{
    public class TableScenarioRunner : ScenarioRunner
    {
        public override void RunScenarios(IList<NumericScenario> scenarios, ScenarioDelegate scenarioDelegate)
        {
            for (int i = 0; i < scenarios.Count && !IsStopped(); i++)
            {
                NumericScenario scenario = scenarios[i];
                scenario.Apply();
                // The returned double is discarded, so the delegate is called only for its side
                // effects.
                scenarioDelegate(scenario);
                scenario.Unapply();
            }
        }
    }
}
