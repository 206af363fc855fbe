/*
 * Carries one numeric scenario, fixed at construction, to handlers of a runner's ScenarioAdded
 * event.
 */
using System;
using Quarovan.Probabilistic;
using Quarovan.Standard.Scenarios;

namespace Quarovan.Probabilistic.Calculation
{
    public class ScenarioEventArgs : EventArgs
    {
        public ScenarioEventArgs(NumericScenario scenario)
        {
            Scenario = scenario;
        }

        public NumericScenario Scenario { get; }
    }
}
