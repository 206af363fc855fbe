/*
 * Runs the scenarios one at a time in list order, applying each one before the callback and
 * unapplying it right after.
 */
using System.Collections.Generic;

namespace Quarovan.Standard
{
    internal class TableScenarioRunner : ScenarioRunner
    {
        public override void RunScenarios(IList<NumericScenario> scenarios, ScenarioDelegate scenarioDelegate)
        {
            for (int i = 0; i < scenarios.Count; i++)
            {
                NumericScenario scenario = scenarios[i];
                scenario.Apply();

                // If the callback throws, Unapply is not reached for this scenario.
                scenarioDelegate(scenario);

                scenario.Unapply();
            }
        }
    }
}
